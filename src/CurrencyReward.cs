/// <summary>
/// Carries one integer zeni amount; a new instance starts at zero.
/// </summary>
public class CurrencyReward
{
    public int zeni;
}
