/// <summary>
/// Knocked down by a hard hit; it runs as the normal hit does, with its own animation.
/// </summary>
public class PlayerHitHardState : PlayerHitNormalState
{
    public PlayerHitHardState(PlayerControl fighter) : base(fighter)
    {
        _stateID = StateID.HitHardStateID;
        animName = "Hit_Hard";
    }
}
