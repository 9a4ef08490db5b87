/// <summary>
/// Hit directions; the only named value is None, which is 0.
/// </summary>
public enum HitDirection
{
    None
}
