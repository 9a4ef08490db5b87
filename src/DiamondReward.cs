/// <summary>
/// Carries one integer diamond amount; a new instance starts at zero.
/// </summary>
public class DiamondReward
{
    public int diamond;
}
