/// <summary>
/// Subclass of View that adds no members, so it keeps all of View's defaults.
/// </summary>
public class BattleView : View
{
}
