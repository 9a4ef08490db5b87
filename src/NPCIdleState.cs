using UnityEngine;

/// <summary>
/// Standing still, facing the opponent, while the AI picks its next task.
/// </summary>
public class NPCIdleState : BasicState
{
    private NpcControl _parent;

    public NPCIdleState(NpcControl fighter) : base()
    {
        _stateID = StateID.IdleStateID;
        _parent = fighter;
    }

    public override void EnterState()
    {
        _parent.moveHandler.velocity = Vector2.zero;
        _parent.animator.Play("idle_1_1");
    }

    public override void ExcuseState()
    {
        _parent.UpdateFacingEnemy();
    }

    public override void CheckNextState()
    {
        _parent.aiControl.IdleStateThinking();
    }
}
