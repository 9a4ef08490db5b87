/*
 * Drives the player's free movement: each frame it eases velocity toward the stick input scaled by
 * the power data's move speed, with extra vertical speed when moving the same way as the vector
 * from GetOpDirection. It passes the step to moveHandler and reads its velocity back. The
 * animation follows the dominant input axis compared with facing, and ground dust and smoke run on
 * a cooldown. CheckNextState hands off to other states in a fixed priority and falls back to idle
 * when there is no input.
 */
using UnityEngine;

public class PlayerMoveState : BasicState
{
    private PlayerControl _parent;

    public PlayerMoveState(PlayerControl fighter)
    {
        _stateID = StateID.MoveStateID;
        _parent = fighter;
    }

    Vector2 _velocity = Vector2.zero;

    Vector2 moveSpeed;

    public override void CheckNextState()
    {
        // The priority is block, charge, ki, attack, teleport, then idle; a ki or teleport press
        // whose target refuses entry keeps the player moving and skips the later checks that
        // frame.
        if (_parent.inputCtr.blockHold)
        {
            _parent.ChangeState(_parent.blockState);
        }
        else if (_parent.inputCtr.charge)
        {
            _parent.ChangeState(_parent.chargeEnergyState);
        }
        else if (_parent.inputCtr.ki)
        {
            if (_parent.normalMoveState.CanEnterState())
            {
                _parent.ChangeState(_parent.normalMoveState);
            }
        }
        else if (_parent.inputCtr.attack)
        {
            _parent.ChangeState(_parent.atkComboState[0]);
        }
        else if (_parent.inputCtr.teleport)
        {
            if(_parent.dashState.CanEnterState())
            {
                _parent.ChangeState(_parent.dashState);
            }
        }
        else if (_parent.inputCtr.moveX == 0 && _parent.inputCtr.moveY == 0)
        {
            _parent.ChangeState(_parent.idleState);
        }
    }

    public override void LoadData()
    {
        moveSpeed = _parent.currentPowerData.moveSpd;
    }

    public override void EnterState()
    {
        // Starting from the handler's current velocity carries momentum over from the previous
        // state.
        _velocity = _parent.moveHandler.velocity;
    }

    public override void ExitState()
    {
    }

    float smoothedMovementFactor = 20f;

    public override void ExcuseState()
    {
        // Mathf.Lerp clamps its factor to 1, so at 60 fps the factor is about 0.33 (velocity 0
        // toward a target of 300 gives 100), and any frame longer than 0.05 s snaps straight to
        // the target.
        _velocity.x = Mathf.Lerp(_velocity.x, _parent.inputCtr.moveX * moveSpeed.x, Time.deltaTime * smoothedMovementFactor);
        
        Vector3 _direction = _parent.GetOpDirection();

        // Vertical input pointing the same way as the y of GetOpDirection gets 50 extra speed;
        // otherwise the plain vertical speed applies.
        if (_direction.y < 0 && _parent.inputCtr.moveY < 0)
        {
            _velocity.y = Mathf.Lerp(_velocity.y, _parent.inputCtr.moveY * (moveSpeed.y + 50), Time.deltaTime * smoothedMovementFactor);
        }
        else if (_direction.y > 0 && _parent.inputCtr.moveY > 0)
        {
            _velocity.y = Mathf.Lerp(_velocity.y, _parent.inputCtr.moveY * (moveSpeed.y + 50), Time.deltaTime * smoothedMovementFactor);
        }
        else
        {
            _velocity.y = Mathf.Lerp(_velocity.y, _parent.inputCtr.moveY * moveSpeed.y, Time.deltaTime * smoothedMovementFactor);
        }

        _parent.moveHandler.move(_velocity * Time.deltaTime);

        // Reading the velocity back makes the next frame ease from what the handler reports, not
        // from the requested value.
        _velocity = _parent.moveHandler.velocity;

        _parent.UpdateFacingEnemy();

        UpdateAnimation();
    }

    void UpdateAnimation()
    {
        // Ties go to the horizontal branch, so with no input neither inner test matches and no
        // clip is played.
        if (Mathf.Abs(_parent.inputCtr.moveX) >= Mathf.Abs(_parent.inputCtr.moveY))
        {
            if (_parent.inputCtr.moveX > 0)
            {
                if (_parent.isFacingRight)
                {
                    _parent.animator.Play("Move_Forward");
                    SpawmMoveForwardFX(false);
                }
                else
                {
                    _parent.animator.Play("Move_Back");
                    SpawmMoveBackFX();
                }

            }
            else if (_parent.inputCtr.moveX < 0)
            {
                if (!_parent.isFacingRight)
                {
                    _parent.animator.Play("Move_Forward");
                    SpawmMoveForwardFX(true);
                }
                else
                {
                    _parent.animator.Play("Move_Back");
                    SpawmMoveBackFX();
                }
            }
        }
        else
        {
            if (_parent.inputCtr.moveY > 0)
            {
                _parent.animator.Play("Move_Up");
            }
            else if (_parent.inputCtr.moveY < 0)
            {
                if (_parent.moveHandler.isGrounded)
                {
                    // Play idle
                    _parent.animator.Play("idle_3_1");
                }
                else
                {
                    _parent.animator.Play("Move_Down");
                }
            }
        }

        if (_parent.moveHandler.becameGroundedThisFrame)
        {
            _parent.effectSpam.SpawnJumpFX();
        }

        // The cooldown counts down only while it is non-negative, and each spawner fires only
        // after it drops below zero, so forward dust repeats about every 0.1 s and back smoke
        // about every 0.2 s.
        if (timeSpamFX >= 0.0f)
        {
            timeSpamFX -= Time.deltaTime;
        }
    }


    float timeSpamFX;

    void SpawmMoveForwardFX(bool isFlip)
    {
        if (_parent.moveHandler.isGrounded && timeSpamFX < 0.0f)
        {
            _parent.effectSpam.SpawnMoveFX(isFlip);
            timeSpamFX = 0.1f;
        }
    }

    void SpawmMoveBackFX()
    {
        if (_parent.moveHandler.isGrounded && timeSpamFX < 0.0f)
        {
            _parent.effectSpam.SpawnSmokeFX();
            timeSpamFX = 0.2f;
        }
    }




}
