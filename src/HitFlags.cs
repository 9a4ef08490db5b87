/// <summary>
/// Holds two independent hit flags, both false on a new instance.
/// </summary>
public class HitFlags
{
    public bool isHitOP;

    public bool isHitBlock;
}
