/*
 * Waits still, turning to the opponent each frame, and picks at most one next state per frame in a
 * fixed priority: block, charge, ultimate, ki blast, attack, super attack, counter, teleport, then
 * movement.
 */
using UnityEngine;

/// <summary>
/// Standing still, facing the opponent. Every action starts from here; earlier inputs take
/// priority, as in PlayerMoveState.
/// </summary>
public class PlayerIdleState : BasicState
{
    private PlayerControl _parent;

    public PlayerIdleState(PlayerControl fighter)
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
        InputManager input = _parent.inputCtr;
        if (input.blockHold)
        {
            _parent.ChangeState(_parent.blockState);
        }
        else if (input.charge)
        {
            _parent.ChangeState(_parent.chargeEnergyState);
        }
        else if (input.ultimate)
        {
            // An unaffordable ultimate still takes the priority: the fighter stays idle this frame
            // instead of falling through to later inputs.
            if (_parent.ultimateMoveState.CanEnterState())
            {
                _parent.ChangeState(_parent.ultimateMoveState);
            }
        }
        else if (input.ki)
        {
            if (_parent.normalMoveState.CanEnterState())
            {
                _parent.ChangeState(_parent.normalMoveState);
            }
        }
        else if (input.attack)
        {
            // Attack always starts at the first swing; later swings chain from within
            // PlayerAtkComboState.
            _parent.ChangeState(_parent.atkComboState[0]);
        }
        else if (input.superAtk)
        {
            _parent.ChangeState(_parent.superMoveState);
        }
        else if (input.counter)
        {
            _parent.ChangeState(_parent.counterState);
        }
        else if (input.teleport)
        {
            if (_parent.dashState.CanEnterState())
            {
                _parent.ChangeState(_parent.dashState);
            }
        }
        else if (input.moveX != 0 || input.moveY != 0)
        {
            // A nonzero value on either axis moves; it is checked last, so every action input
            // outranks movement.
            _parent.ChangeState(_parent.moveState);
        }
    }
}
