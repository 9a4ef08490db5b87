/// <summary>
/// Implementations return the string for an id in a given BNLocale.
/// </summary>
public interface ILocalizer
{
    string GetString(string id, BNLocale locale);
}
