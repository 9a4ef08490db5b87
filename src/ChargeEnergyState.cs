using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Charges ki with an aura. At full ki and max power level it only plays an idle pose.
/// </summary>
public class ChargeEnergyState : BasicState
{
	private NpcControl _parent;
	private bool isActiveCharge;
	private float waitTime;
	private bool isMaxKi;

	public override void ExcuseState()
	{
		if (!isMaxKi)
		{
			if (!isActiveCharge && waitTime < 472)
			{
				isActiveCharge = true;
				SingletonMono<CameraFxHandle>.I.ShakeNormal();
				_parent.animator.Play("buff_power_0_0_3");
				_parent.effectSpam.ShowAuraTranform(false, Color.white);
				_parent.effectSpam.ShowAura(true, _parent.moveHandler.isGrounded, _parent.currentPowerData.kiColor);

				waitTime -= Time.deltaTime;
			}
		}
	}

	public override void EnterState()
	{
		isMaxKi = false;

		if (_parent.KI >= _parent.currentPowerData.maxKI && _parent.isMaxPowerLevel)
		{
			isMaxKi = true;
			_parent.animator.Play("idle_2_8");
		}
	}

	public override void CheckNextState()
	{
		// The AI decides when charging ends and is told whether ki was already full.
		_parent.aiControl.ChargeEnergyStateThinking(isMaxKi);
	}

	public override void ExitState()
	{
		// Both aura calls are reversed here so no aura outlives the state.
		_parent.effectSpam.ShowAuraTranform(false, Color.white);
		_parent.effectSpam.ShowAura(false, true, Color.white);
	}
}
