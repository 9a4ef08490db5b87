/// <summary>
/// Wraps one message string, which stays null until it is assigned.
/// </summary>
public class ErrorMessage
{
    public string msg;
}
