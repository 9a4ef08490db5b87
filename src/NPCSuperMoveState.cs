using UnityEngine;

/// <summary>
/// Strong rushing attack. It rushes along the attack direction, with the attack box on for the
/// whole move dealing its super push hit, and hands control back to the AI once endTime has passed.
/// </summary>
public class NPCSuperMoveState : BasicState
{
    private NpcControl _parent;
    private float _runStateTime;
    private AtkStateData stateData;
    private float _atkSpeed;
    private Vector2 _atkDirection;
    private bool _isHit;
    private GameObject atkBox;

    public NPCSuperMoveState(NpcControl fighter) : base()
    {
        _stateID = StateID.SuperMoveStateID;
        _parent = fighter;
        atkBox = fighter.GetComponentInChildren<CheckAtkCollider>(true).gameObject;
    }

    public override void LoadData()
    {
        stateData = _parent.currentPowerData.superMoveData;
    }

    public override void EnterState()
    {
        _runStateTime = 0f;
        _atkSpeed = stateData.spdMax;
        _parent.UpdateFacingEnemy();
        _atkDirection = _parent.GetAtkDirection();
        _isHit = false;
        _parent.animator.Play("Atk_Super");
        _parent.ghostEffect.RunGhostFx(_parent.currentPowerData.ghostColor);
        _parent.SetHitDataIndex(stateData.hitIndex);
        atkBox.SetActive(true);
    }

    public override void ExcuseState()
    {
        if (!_isHit && _runStateTime < stateData.moveTime)
        {
            _parent.moveHandler.moveATK(_atkDirection * _atkSpeed * Time.deltaTime);
            if (_atkSpeed > 0)
            {
                _atkSpeed -= stateData.friction * Time.deltaTime;
            }
        }
        else
        {
            _parent.ghostEffect.StopGhostFx();
        }
        _runStateTime += Time.deltaTime;
    }

    public override void CheckNextState()
    {
        // StrongAtkThinging always leaves this state, to a dash or to idle.
        if (_runStateTime > stateData.endTime)
        {
            _parent.aiControl.StrongAtkThinging();
        }
    }

    /// <summary>
    /// Called once the rush lands or is blocked: the rush stops there.
    /// </summary>
    public override void ReloadState(ReloadStateParam reloadData = null)
    {
        _isHit = true;
    }

    public override void ExitState()
    {
        atkBox.SetActive(false);
        _parent.ghostEffect.StopGhostFx();
    }
}
