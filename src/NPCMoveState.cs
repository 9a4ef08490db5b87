using UnityEngine;

/// <summary>
/// Moves along moveDirection, which the AI sets each frame, at the level's move speed.
/// </summary>
public class NPCMoveState : BasicState
{
    private NpcControl _parent;
    private Vector2 moveSpeed;
    public Vector2 moveDirection;

    public NPCMoveState(NpcControl fighter) : base()
    {
        _stateID = StateID.MoveStateID;
        _parent = fighter;
    }

    public override void LoadData()
    {
        moveSpeed = _parent.currentPowerData.moveSpd;
    }

    public override void EnterState()
    {
        moveDirection = Vector2.zero;
    }

    public override void ExcuseState()
    {
        _parent.moveHandler.move(new Vector2(moveDirection.x * moveSpeed.x, moveDirection.y * moveSpeed.y) * Time.deltaTime);
        _parent.UpdateFacingEnemy();
        // Moving toward the facing side plays the forward animation.
        if ((moveDirection.x > 0) == _parent.isFacingRight)
        {
            _parent.animator.Play("Move_Forward");
        }
        else
        {
            _parent.animator.Play("Move_Back");
        }
    }

    public override void CheckNextState()
    {
        _parent.aiControl.MoveStateThinking();
    }
}
