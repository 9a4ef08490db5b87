/*
 * Runs the dash as a timeline on _runStateTime. Entry pays kiCost; after waitTime the fighter is
 * placed at the opponent's position plus the offset from CalDashPosition, keeping the opponent's
 * z, and the attack box goes on. After changeTime the box goes off, and after endTime control
 * returns to block or idle. CanEnterState guards the cost, so callers check it before ChangeState,
 * as PlayerIdleState does.
 */
using UnityEngine;

/// <summary>
/// Teleport dash that pays ki on entry, then after waitTime jumps beside the opponent and strikes,
/// with the attack box on until changeTime.
/// </summary>
public class PlayerDashState : BasicState
{
    private PlayerControl _parent;
    /// <summary>
    /// LoadData fills this from the current power data; EnterState and CanEnterState both read it,
    /// so LoadData must run first.
    /// </summary>
    private DashStateData stateData;
    private float _runStateTime;
    /// <summary>
    /// Set at the jump, so the teleport and strike happen once per dash.
    /// </summary>
    private bool isAtk;
    private GameObject atkBox;

    public PlayerDashState(PlayerControl fighter)
    {
        _stateID = StateID.DashStateID;
        _parent = fighter;
        atkBox = fighter.GetComponentInChildren<CheckAtkCollider>(true).gameObject;
    }

    public override void LoadData()
    {
        stateData = _parent.currentPowerData.dashStateData;
    }

    public override void EnterState()
    {
        _parent.animator.Play("Teleport");
        _runStateTime = 0f;
        isAtk = false;
        _parent.audioHandle.PlaySound(SoundIndex.TELEPORT);
        _parent.KI -= stateData.kiCost;
    }

    public override void ExcuseState()
    {
        _runStateTime += Time.deltaTime;
        if (!isAtk)
        {
            if (_runStateTime > stateData.waitTime)
            {
                isAtk = true;
                Vector3 targetPos = _parent._oppenent._trans.position;
                Vector2 dashVector = _parent.moveHandler.CalDashPosition(targetPos);
                targetPos.x += dashVector.x;
                targetPos.y += dashVector.y;
                _parent._trans.position = targetPos;
                // The jump may land on the opponent's other side.
                _parent.UpdateFacingEnemy();
                // Only a mainly horizontal offset plays the strike animation; e.g. (1.5, 0.5)
                // does, while (0.2, 1.0) leaves Teleport playing.
                if (Mathf.Abs(dashVector.x) > Mathf.Abs(dashVector.y))
                {
                    _parent.animator.Play("Atk_Combo_0");
                }
                // The strike deals the combo finisher's hit.
                _parent.SetHitDataIndex(_parent.currentPowerData.atkData[GameConfig.MAX_ATK_COMBO - 1].hitIndex);
                atkBox.SetActive(true);
            }
        }
        else if (_runStateTime > stateData.changeTime)
        {
            // ExitState switches the box off again for a dash that ends before changeTime.
            atkBox.SetActive(false);
        }
    }

    public override void CheckNextState()
    {
        if (_runStateTime > stateData.endTime)
        {
            if (_parent.inputCtr.blockHold)
            {
                _parent.ChangeState(_parent.blockState);
            }
            else
            {
                _parent.ChangeState(_parent.idleState);
            }
        }
    }

    public override void ExitState()
    {
        atkBox.SetActive(false);
    }

    public override bool CanEnterState()
    {
        return _parent.KI >= stateData.kiCost;
    }
}
