/// <summary>
/// Knocked down by a hard hit; it runs as the normal hit does, with its own animation.
/// </summary>
public class NPCHitHardState : NPCHitNormalState
{
    public NPCHitHardState(NpcControl fighter) : base(fighter)
    {
        _stateID = StateID.HitHardStateID;
        animName = "Hit_Hard";
    }
}
