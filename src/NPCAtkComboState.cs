/*
 * Runs one AI combo swing. LoadData takes the atkData entry at the combo index for the current
 * power level, and EnterState needs it for the lunge speed and hit data. Each frame the fighter
 * lunges along the attack direction, slowed by friction, until moveTime passes or ReloadState
 * reports a hit or block. Once endTime passes the AI chooses the next step a single time, and if
 * the state is still running on the next check it falls back to idle. Leaving disarms the attack
 * box and recovers KI if the swing hit the opponent.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class NPCAtkComboState : BasicState
{
	#region Variable
	/// <summary>
	/// Index into atkData; only index 0 starts an animation on entry.
	/// </summary>
	private int _comboIndex;
	private NpcControl _parent;

	private float _runStateTime;
	private AtkStateData stateData;
	private float _atkSpeed;

	private bool _isHitOP;
	private bool _isHitBlock;
	private Vector2 _atkDirection;


	private bool isAiThinking;
	private GameObject atkBox;
	#endregion

	public NPCAtkComboState(NpcControl fighter, int comboIndex) : base()
	{
		_stateID = StateID.AtkComboStateID;
		_parent = fighter;
		_comboIndex = comboIndex;
		atkBox = fighter.GetComponentInChildren<CheckAtkCollider>(true).gameObject;
	}

	#region ExcuseState
	public override void ExcuseState()
	{
		if (!_isHitOP && !_isHitBlock)
		{
			if (_runStateTime < stateData.moveTime)
			{
				Vector2 moveAtkVector = _atkDirection * _atkSpeed * Time.deltaTime;
				_parent.moveHandler.moveATK(moveAtkVector);
				if (_atkSpeed > 0)
				{
					// With spdMax 10 and friction 20 the speed drops by 20 per second, reaching
					// about zero after 0.5 s, and then stops falling.
					_atkSpeed -= stateData.friction * Time.deltaTime;
				}
			}
		}
		// The clock keeps running after a hit or block, so endTime is still reached.
		_runStateTime += Time.deltaTime;
	}
	#endregion

	#region EnterState
	public override void EnterState()
	{
		isAiThinking = false;
		_runStateTime = 0f;
		_atkSpeed = stateData.spdMax;
		_atkDirection = _parent.GetAtkDirection();
		_isHitOP = false;
		_isHitBlock = false;
		if (_comboIndex == 0)
		{
			_parent.animator.Play("Atk_Combo_1");
		}
		_parent.SetHitDataIndex(stateData.hitIndex);
		// The attack box is on for the whole swing; switching it on re-arms it for one hit.
		atkBox.SetActive(true);
	}
	#endregion

	#region ReloadState
	public override void ReloadState(ReloadStateParam reloadData)
	{
		// The cast yields null for any other parameter type, and the next line then throws.
		AtkReloadParam tempParam = reloadData as AtkReloadParam;
		_isHitOP = tempParam.isHitOP;
		_isHitBlock = tempParam.isHitBlock;
	}
	#endregion

	#region LoadData
	public override void LoadData()
	{
		// Stores the entry for the current power level; it stays until LoadData runs again.
		stateData = _parent.currentPowerData.atkData[_comboIndex];
	}
	#endregion

	#region CheckNextState
	public override void CheckNextState()
	{
		// The AI is asked once; if it leaves the fighter here (a finished task, or a delayed next
		// swing), the fighter waits in idle.
		if (_runStateTime > stateData.endTime)
		{
			if (!isAiThinking)
			{
				isAiThinking = true;
				// The hit and block flags let the AI pick the next swing from how this one landed.
				_parent.aiControl.AtkComboThinking(_comboIndex, _isHitOP, _isHitBlock);
			}
			else
			{
				_parent.ChangeState(_parent.idleState);
			}
		}
	}
	#endregion

	#region ExitState
	public override void ExitState()
	{
		atkBox.SetActive(false);
		// A blocked swing sets only _isHitBlock, so it recovers no KI; nor does a swing made at
		// full KI.
		if (_isHitOP && _parent.KI < _parent.currentPowerData.maxKI)
		{
			_parent.RecoveryKI();
		}

		_parent.ghostEffect.StopGhostFx();
	}
	#endregion
}
