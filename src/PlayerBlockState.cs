using UnityEngine;

/// <summary>
/// Guard held while the block key is down. A blocked hit deals no damage and replays the guard.
/// </summary>
public class PlayerBlockState : BasicState
{
    private PlayerControl _parent;

    public PlayerBlockState(PlayerControl fighter)
    {
        _stateID = StateID.BlockStateID;
        _parent = fighter;
    }

    public override void EnterState()
    {
        _parent.moveHandler.velocity = Vector2.zero;
        _parent.animator.Play("Block");
    }

    public override void ExcuseState()
    {
        _parent.UpdateFacingEnemy();
    }

    public override void CheckNextState()
    {
        if (!_parent.inputCtr.blockHold)
        {
            _parent.ChangeState(_parent.idleState);
        }
    }

    public override void ReloadState(ReloadStateParam reloadData = null)
    {
        _parent.animator.Play("Block_Hit");
    }
}
