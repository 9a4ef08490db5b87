/// <summary>
/// Three independent skill flags, all false on a new instance.
/// </summary>
public class SkillFlags
{
    public bool isEndSkill;
    public bool isHitSuperSkill;
    public bool isLosehitFight;
}
