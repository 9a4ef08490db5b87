/*
 * LoadData takes dashStateData for the current power level, and CanEnterState lets the dash start
 * only when the opponent can be dash-attacked and KI covers the cost. EnterState and ResetDash
 * each pay kiCost and restart the clock. After waitTime the fighter jumps to the opponent's
 * position plus CalDashPosition's offset, faces them and arms the attack box with the combo
 * finisher's hit until changeTime. After endTime the AI task is ended.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Teleport dash that pays ki on entry, then after waitTime jumps to an offset from the opponent
/// and strikes.
/// </summary>
public class NPCDashState : BasicState
{
	private NpcControl _parent;
	private DashStateData stateData;
	private float _runStateTime;
	private bool isAtk;
	private GameObject atkBox;

	public NPCDashState(NpcControl fighter) : base()
	{
		_stateID = StateID.DashStateID;
		_parent = fighter;
		atkBox = fighter.GetComponentInChildren<CheckAtkCollider>(true).gameObject;
	}

	public override void EnterState()
	{
		_parent.animator.Play("Teleport");
		_runStateTime = 0f;
		isAtk = false;
		_parent.audioHandle.PlaySound(SoundIndex.TELEPORT);
		// Nothing here floors KI; CanEnterState checks the cost before entry.
		_parent.KI -= stateData.kiCost;
	}

	public override void LoadData()
	{
		stateData = _parent.currentPowerData.dashStateData;
	}

	public override void ExcuseState()
	{
		_runStateTime += Time.deltaTime;
		if (!isAtk)
		{
			if (_runStateTime > stateData.waitTime)
			{
				isAtk = true;
				// Only x and y get the offset, so the fighter takes the opponent's z.
				Vector3 targetPos = _parent._oppenent._trans.position;
				Vector2 dashVector = _parent.moveHandler.CalDashPosition(targetPos);
				targetPos.x += dashVector.x;
				targetPos.y += dashVector.y;

				_parent._trans.position = targetPos;
				_parent.UpdateFacingEnemy();

				// An offset of (-2, 0.5) is mostly horizontal and plays the strike; a mostly
				// vertical offset keeps the teleport animation.
				if (Mathf.Abs(dashVector.x) > Mathf.Abs(dashVector.y))
				{
					_parent.animator.Play("Atk_Combo_0");
				}
				// The strike deals the combo finisher's hit, with the attack box on until changeTime.
				_parent.SetHitDataIndex(_parent.currentPowerData.atkData[GameConfig.MAX_ATK_COMBO - 1].hitIndex);
				atkBox.SetActive(true);
			}
		}
		else if (_runStateTime > stateData.changeTime)
		{
			// The box stays on from the strike until the first frame past changeTime.
			atkBox.SetActive(false);
		}
	}

	public override void ExitState()
	{
		atkBox.SetActive(false);
	}

	public override void CheckNextState()
	{
		if (_runStateTime > stateData.endTime)
		{
			// Ends the AI's task; the next state is left to the AI.
			_parent.aiControl.EndCurrentTask();
		}
	}

	/// <summary>
	/// Restarts the dash in place: the teleport plays again, kiCost is paid again and the box stays
	/// off until the new strike.
	/// </summary>
	public void ResetDash()
	{
		_parent.animator.Play("Teleport");
		_runStateTime = 0f;
		isAtk = false;
		atkBox.SetActive(false);
		_parent.audioHandle.PlaySound(SoundIndex.TELEPORT);
		_parent.KI -= stateData.kiCost;
	}

	public override bool CanEnterState()
	{
		// With kiCost 20 and KI 25 this passes, provided the opponent's canBeDashAtk is true.
		return _parent._oppenent.canBeDashAtk && _parent.KI >= stateData.kiCost;
	}
}
