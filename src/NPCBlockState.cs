using UnityEngine;

/// <summary>
/// Guard for a time the AI sets through SetBlockTime. A blocked hit deals no damage and replays
/// the guard.
/// </summary>
public class NPCBlockState : BasicState
{
    private NpcControl _parent;
    private float blockTime;

    public NPCBlockState(NpcControl fighter) : base()
    {
        _stateID = StateID.BlockStateID;
        _parent = fighter;
    }

    /// <summary>
    /// Sets the time left to block, also while blocking.
    /// </summary>
    public void SetBlockTime(float time)
    {
        blockTime = time;
    }

    public override void EnterState()
    {
        _parent.moveHandler.velocity = Vector2.zero;
        _parent.animator.Play("Block");
    }

    public override void ExcuseState()
    {
        _parent.UpdateFacingEnemy();
        blockTime -= Time.deltaTime;
    }

    public override void CheckNextState()
    {
        if (blockTime < 0)
        {
            _parent.ChangeState(_parent.idleState);
        }
        else
        {
            _parent.aiControl.BlockStateThinking();
        }
    }

    public override void ReloadState(ReloadStateParam reloadData = null)
    {
        _parent.animator.Play("Block_Hit");
    }
}
