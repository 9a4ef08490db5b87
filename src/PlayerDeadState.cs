using UnityEngine;

/// <summary>
/// Death. The hitbox is switched off so no later hit reaches the fallen fighter; a revival leaves
/// this state and switches it back on.
/// </summary>
public class PlayerDeadState : BasicState
{
    private PlayerControl _parent;
    private GameObject hitbox;

    public PlayerDeadState(PlayerControl fighter)
    {
        _stateID = StateID.DeadStateID;
        _parent = fighter;
        hitbox = fighter.GetComponentInChildren<HitboxArea>(true).gameObject;
    }

    public override void EnterState()
    {
        _parent.moveHandler.velocity = Vector2.zero;
        _parent.animator.Play("Dead", false);
        hitbox.SetActive(false);
    }

    public override void ExitState()
    {
        hitbox.SetActive(true);
    }
}
