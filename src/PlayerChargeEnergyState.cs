using UnityEngine;

/// <summary>
/// Charges ki with an aura while the charge key is held, powering up at full ki below the top
/// level. At full ki and max power level it only plays an idle pose.
/// </summary>
public class PlayerChargeEnergyState : BasicState
{
    private PlayerControl _parent;
    private bool isActiveCharge;
    private float waitTime;
    private bool isMaxKi;

    public PlayerChargeEnergyState(PlayerControl fighter)
    {
        _stateID = StateID.ChargeEnergyStateID;
        _parent = fighter;
    }

    public override void ExcuseState()
    {
        if (!isMaxKi)
        {
            if (!isActiveCharge && waitTime < 0)
            {
                isActiveCharge = true;
                SingletonMono<CameraFxHandle>.I.ShakeNormal();
                _parent.animator.Play("buff_power_0_0_3");
                _parent.effectSpam.ShowAuraTranform(false, Color.white);
                _parent.effectSpam.ShowAura(true, _parent.moveHandler.isGrounded, _parent.currentPowerData.kiColor);
            }
            waitTime -= Time.deltaTime;
            if (isActiveCharge)
            {
                ChargeKi();
            }
        }
    }

    /// <summary>
    /// KI rises to its cap; at full KI the fighter powers up below the top level, else charging is
    /// done.
    /// </summary>
    void ChargeKi()
    {
        float maxKI = _parent.currentPowerData.maxKI;
        _parent.KI = Mathf.Min((float)_parent.KI + _parent.currentPowerData.chargeKiSpd * Time.deltaTime, maxKI);
        if (_parent.KI < maxKI)
        {
            return;
        }
        if (_parent.isMaxPowerLevel)
        {
            isMaxKi = true;
            _parent.animator.Play("idle_2_8");
            return;
        }
        _parent.PowerUpLevel();
        SingletonMono<CameraFxHandle>.I.ShakeNormal();
        _parent.animator.Play("Tranform_2_2");
        _parent.effectSpam.ShowAura(false, true, Color.white);
        _parent.effectSpam.ShowAuraTranform(true, _parent.currentPowerData.kiColor);
        _parent.effectSpam.ShowAura(true, _parent.moveHandler.isGrounded, _parent.currentPowerData.kiColor);
    }

    public override void EnterState()
    {
        isMaxKi = false;
        isActiveCharge = false;
        // A short wind-up before the aura shows.
        waitTime = 0.2f;
        _parent.moveHandler.velocity = Vector2.zero;

        if (_parent.KI >= _parent.currentPowerData.maxKI && _parent.isMaxPowerLevel)
        {
            isMaxKi = true;
            _parent.animator.Play("idle_2_8");
        }
    }

    public override void CheckNextState()
    {
        if (!_parent.inputCtr.charge)
        {
            _parent.ChangeState(_parent.idleState);
        }
    }

    public override void ExitState()
    {
        // Both aura calls are reversed here so no aura outlives the state.
        _parent.effectSpam.ShowAuraTranform(false, Color.white);
        _parent.effectSpam.ShowAura(false, true, Color.white);
    }
}
