using UnityEngine;

/// <summary>
/// Victory pose once the opponent has fallen.
/// </summary>
public class PlayerWinState : BasicState
{
    private PlayerControl _parent;

    public PlayerWinState(PlayerControl fighter)
    {
        _stateID = StateID.WinStateID;
        _parent = fighter;
    }

    public override void EnterState()
    {
        _parent.moveHandler.velocity = Vector2.zero;
        _parent.StopFacingEnemy();
        _parent.animator.Play("Win", false);
    }
}
