using UnityEngine;

/// <summary>
/// One swing of the combo. It lunges along the attack direction, slowing by friction, with the
/// attack box on for the whole swing. Pressing attack again chains to the next swing, but only
/// once this one has landed on the opponent.
/// </summary>
public class PlayerAtkComboState : BasicState
{
    private PlayerControl _parent;
    private int _comboIndex;

    private float _runStateTime;
    private AtkStateData stateData;
    private float _atkSpeed;

    private bool _isHitOP;
    private bool _isHitBlock;
    private bool _isNextAtk;
    private Vector2 _atkDirection;
    private GameObject atkBox;

    public PlayerAtkComboState(PlayerControl fighter, int comboIndex)
    {
        _stateID = StateID.AtkComboStateID;
        _parent = fighter;
        _comboIndex = comboIndex;
        atkBox = fighter.GetComponentInChildren<CheckAtkCollider>(true).gameObject;
    }

    public override void LoadData()
    {
        stateData = _parent.currentPowerData.atkData[_comboIndex];
    }

    public override void EnterState()
    {
        _runStateTime = 0f;
        _atkSpeed = stateData.spdMax;
        _parent.UpdateFacingEnemy();
        _atkDirection = _parent.GetAtkDirection();
        _isHitOP = false;
        _isHitBlock = false;
        _isNextAtk = false;
        _parent.animator.Play("Atk_Combo_" + (_comboIndex + 1));
        _parent.SetHitDataIndex(stateData.hitIndex);
        // The attack box is on for the whole swing; switching it on re-arms it for one hit.
        atkBox.SetActive(true);
    }

    public override void ExcuseState()
    {
        if (_parent.inputCtr.attack)
        {
            _isNextAtk = true;
        }
        // Once a hit or a block is reported, the slide stops for the rest of the swing.
        if (!_isHitOP && !_isHitBlock && _runStateTime < stateData.moveTime)
        {
            _parent.moveHandler.moveATK(_atkDirection * _atkSpeed * Time.deltaTime);
            if (_atkSpeed > 0)
            {
                _atkSpeed -= stateData.friction * Time.deltaTime;
            }
        }
        _runStateTime += Time.deltaTime;
    }

    public override void CheckNextState()
    {
        if (_isHitOP && _isNextAtk && _comboIndex + 1 < GameConfig.MAX_ATK_COMBO)
        {
            _parent.ChangeState(_parent.atkComboState[_comboIndex + 1]);
        }
        else if (_runStateTime > stateData.endTime)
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

    public override void ReloadState(ReloadStateParam reloadData = null)
    {
        AtkReloadParam tempParam = reloadData as AtkReloadParam;
        if (tempParam != null)
        {
            _isHitOP = tempParam.isHitOP;
            _isHitBlock = tempParam.isHitBlock;
        }
    }

    public override void ExitState()
    {
        atkBox.SetActive(false);
        // Ki is recovered only for a swing that connected, and only while below the cap.
        if (_isHitOP && _parent.KI < _parent.currentPowerData.maxKI)
        {
            _parent.RecoveryKI();
        }
    }
}
