/// <summary>
/// Empty argument type handed to View.Setup through ViewManager; it holds no data.
/// </summary>
public class ViewParams
{
}
