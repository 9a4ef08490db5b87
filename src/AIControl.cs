/*
 * Drives an NPC fighter's decisions. A task is picked by weighted random rolls whose rates come
 * from a config record chosen by the enemy AI level. Per-state "thinking" methods on the
 * NpcControl then turn that task into state changes. InitData must run first because every other
 * method reads npc, selfTransform or aiRecord. Idle thinking either picks a task or walks toward
 * the opponent until it is in range, sometimes through a delay coroutine during which isDelaying
 * blocks most thinking. Flags set by Alert and AlertUltimateMove make moving and charging react to
 * the opponent until ResetAlertData clears them.
 */
using System;
using System.Collections;
using UnityEngine;

public class AIControl : MonoBehaviour
{
	private NpcControl npc;
	private Transform selfTransform;

	private MapInfo mapInfo;

	private ConfigAIRecord aiRecord;

	public TaskIndex currentTask;

	/// <summary>
	/// True only while a DelayChangeState coroutine is waiting; most thinking methods return early
	/// on it so a second state change is not stacked on the pending one.
	/// </summary>
	private bool isDelaying;

	/// <summary>
	/// Holds only the latest delay coroutine so ForceStopTask can stop it.
	/// </summary>
	private IEnumerator delayRoutine;

	/// <summary>
	/// The five alert flags are set singly by Alert or AlertUltimateMove and are cleared only all
	/// together by ResetAlertData.
	/// </summary>
	private bool alertNormalMove;

	private bool alertUltimateMove;

	private bool alertAtkCombo;

	private bool alertSuperMove;

	private bool alertCounter;

	/// <summary>
	/// Requires an object tagged "MAP" in the scene and an NpcControl on this object or a parent.
	/// </summary>
	public void InitData()
	{
		selfTransform = base.transform;
		mapInfo = GameObject.FindGameObjectWithTag("MAP").GetComponent<MapInfo>();
		npc = GetComponentInParent<NpcControl>();
		currentTask = TaskIndex.None;
		int enemyAILevel = SingletonMono<GameManager>.I.GetEnemyAILevel();
		aiRecord = ConfigDataManager.configAI.GetRecord(enemyAILevel);
	}

	private void SetTask(TaskIndex task)
	{
		currentTask = task;
	}

	/// <summary>
	/// If ForceStopTask stops this coroutine during the wait, the state change never happens.
	/// </summary>
	private IEnumerator DelayChangeState(BasicState nextState, float delay)
	{
		isDelaying = true;
		yield return new WaitForSeconds(delay);
		isDelaying = false;
		npc.ChangeState(nextState);
	}

	/// <summary>
	/// Treats rate as a percent: Range(0, 10000) yields 0..9999, and % 100 maps that to 0..99. So
	/// rate 30 succeeds on 30 of 100 values, rate 0 never succeeds and 100 or more always succeeds.
	/// </summary>
	public bool WillActive(int rate)
	{
		int num = UnityEngine.Random.Range(0, 10000) % 100;
		if (num < rate)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Unlike CompleteTask, this also returns to idle, so the next IdleStateThinking picks a fresh
	/// task.
	/// </summary>
	public void EndCurrentTask()
	{
		currentTask = TaskIndex.None;
		ChangeState(npc.idleState);
	}

	/// <summary>
	/// Checks run in order: training, pending delay, dead opponent, then no task. Choosing a task
	/// returns at once, so the task is acted on at the next call.
	/// </summary>
	public void IdleStateThinking()
	{
		if (npc.isTraining)
		{
			return;
		}
		if (isDelaying)
		{
			return;
		}
		if (npc._oppenent.isDead)
		{
			npc.ChangeState(npc.winState);
			return;
		}
		if (currentTask == TaskIndex.None)
		{
			ChooseTask();
			return;
		}
		float num = GetOpponentDistance();
		// Transforming and charging both go through the charge energy state.
		if (currentTask == TaskIndex.WantToTransform || currentTask == TaskIndex.WantToChargeEnergy)
		{
			ChangeState(npc.chargeEnergyState);
		}
		else if (currentTask == TaskIndex.WantToAtk)
		{
			// In range, the attack starts after action_delay; out of range, the move state closes
			// in, and MoveStateThinking attacks on arrival.
			if (num < aiRecord.melee_range)
			{
				delayRoutine = DelayChangeState(npc.atkComboState[0], aiRecord.action_delay);
				StartCoroutine(delayRoutine);
			}
			else
			{
				ChangeState(npc.moveState);
			}
		}
		else if (currentTask == TaskIndex.WantToStrongAtk)
		{
			if (num < aiRecord.strong_atk_range)
			{
				delayRoutine = DelayChangeState(npc.superMoveState, aiRecord.action_delay);
				StartCoroutine(delayRoutine);
			}
			else
			{
				ChangeState(npc.moveState);
			}
		}
		else if (currentTask == TaskIndex.WantToCounter)
		{
			if (num < aiRecord.melee_range)
			{
				delayRoutine = DelayChangeState(npc.counterState, aiRecord.action_delay);
				StartCoroutine(delayRoutine);
			}
			else
			{
				ChangeState(npc.moveState);
			}
		}
		else if (currentTask == TaskIndex.WantToUltimateMove)
		{
			// If the skill state cannot be entered, the NPC charges instead and keeps the task.
			if (npc.ultimateMoveState.CanEnterState())
			{
				ChangeState(npc.ultimateMoveState);
			}
			else
			{
				ChangeState(npc.chargeEnergyState);
			}
		}
		else if (currentTask == TaskIndex.WantToNormalMove)
		{
			if (npc.normalMoveState.CanEnterState())
			{
				ChangeState(npc.normalMoveState);
			}
			else
			{
				ChangeState(npc.chargeEnergyState);
			}
		}
	}

	/// <summary>
	/// Transforming wins first when ki is full, the power level is not at maximum, and either the
	/// roll passes or the opponent is at maximum. Beyond melee range, KI below 30 always charges
	/// and KI below 100 charges on charge_rate. If every roll fails, the task stays None and the
	/// next idle call tries again.
	/// </summary>
	private void ChooseTask()
	{
		float num = GetOpponentDistance();
		if (npc.IsMaxKi() && !npc.isMaxPowerLevel && (WillActive(aiRecord.transorm_rate) || npc._oppenent.isMaxPowerLevel))
		{
			SetTask(TaskIndex.WantToTransform);
		}
		else
		{
			if (num > aiRecord.melee_range)
			{
				if (npc.KI < 30f)
				{
					SetTask(TaskIndex.WantToChargeEnergy);
					return;
				}
				if (npc.KI < 100f && WillActive(aiRecord.charge_rate))
				{
					SetTask(TaskIndex.WantToChargeEnergy);
					return;
				}
				if (!npc.isMaxPowerLevel && WillActive(aiRecord.transorm_rate))
				{
					SetTask(TaskIndex.WantToTransform);
					return;
				}
			}
			if (WillActive(aiRecord.melee_rate))
			{
				SetTask(ChooseMeleeTask());
			}
			else if (num > aiRecord.melee_range)
			{
				if (WillActive(aiRecord.normal_skill_rate))
				{
					SetTask(TaskIndex.WantToNormalMove);
				}
				else if (WillActive(aiRecord.super_skill_rate))
				{
					SetTask(TaskIndex.WantToUltimateMove);
				}
			}
		}
	}

	/// <summary>
	/// The atkComboState array is indexed up to comboIndex + 1 with comboIndex below 3, so it needs
	/// at least four entries. A hit chains at once, a guarded hit may switch to a strong attack or
	/// chain after 0.05s, and a miss may stop or chain after 0.1s. After the fourth hit, a dash may
	/// follow after 0.2s; otherwise the task is cleared without any state change.
	/// </summary>
	public void AtkComboThinking(int comboIndex, bool isHitOp, bool isHitGuard)
	{
		if (isDelaying)
		{
			return;
		}
		if (comboIndex < 3)
		{
			if (isHitOp)
			{
				ChangeState(npc.atkComboState[comboIndex + 1]);
			}
			else if (isHitGuard)
			{
				if (WillActive(aiRecord.counter_block_rate))
				{
					SetTaskAndIdle(TaskIndex.WantToStrongAtk);
					return;
				}
				delayRoutine = DelayChangeState(npc.atkComboState[comboIndex + 1], 0.05f);
				StartCoroutine(delayRoutine);
			}
			else if (WillActive(aiRecord.stop_atk_rate))
			{
				EndCurrentTask();
			}
			else
			{
				delayRoutine = DelayChangeState(npc.atkComboState[comboIndex + 1], 0.1f);
				StartCoroutine(delayRoutine);
			}
		}
		else if (isHitOp && npc.dashState.CanEnterState() && WillActive(aiRecord.dash_atk_combo_rate))
		{
			delayRoutine = DelayChangeState(npc.dashState, 0.2f);
			StartCoroutine(delayRoutine);
		}
		else
		{
			CompleteTask();
		}
	}

	/// <summary>
	/// The task is cleared before choosing, so an ultimate task set afterward by SetTaskAndIdle is
	/// kept.
	/// </summary>
	public void DashAtkThinging()
	{
		if (isDelaying)
		{
			return;
		}
		CompleteTask();
		if (npc.ultimateMoveState.CanEnterState() && WillActive(aiRecord.super_skill_rate))
		{
			SetTaskAndIdle(TaskIndex.WantToUltimateMove);
		}
		else if (npc.dashState.CanEnterState())
		{
			npc.dashState.ResetDash();
		}
	}

	/// <summary>
	/// Reactions are tried in priority order before any approach: a normal-move alert blocks for
	/// 1.5s, an ultimate alert dashes, blocks for 3.5s or answers with an ultimate, and then the
	/// near-range counters are checked.
	/// </summary>
	public void MoveStateThinking()
	{
		if (isDelaying)
		{
			return;
		}
		if (alertNormalMove && WillActive(aiRecord.defend_rate))
		{
			npc.blockState.SetBlockTime(1.5f);
			ChangeState(npc.blockState);
			return;
		}
		if (alertUltimateMove)
		{
			if (npc.dashState.CanEnterState() && WillActive(aiRecord.dash_counter_rate))
			{
				ChangeState(npc.dashState);
				return;
			}
			if (WillActive(aiRecord.defend_rate))
			{
				npc.blockState.SetBlockTime(3.5f);
				ChangeState(npc.blockState);
				return;
			}
			if (npc.ultimateMoveState.CanEnterState() && WillActive(aiRecord.super_skill_rate))
			{
				SetTaskAndIdle(TaskIndex.WantToUltimateMove);
				return;
			}
		}
		float num = GetOpponentDistance();
		if (alertAtkCombo && num < aiRecord.defend_move_range && WillActive(aiRecord.counter_atk_rate))
		{
			npc.blockState.SetBlockTime(1f);
			ChangeState(npc.blockState);
			return;
		}
		if (alertSuperMove && num < aiRecord.defend_move_range && WillActive(aiRecord.counter_strong_atk_rate))
		{
			SetTaskAndIdle(TaskIndex.WantToAtk);
			return;
		}
		if (alertCounter && num < aiRecord.defend_move_range && WillActive(aiRecord.counter_counter_rate))
		{
			SetTaskAndIdle(TaskIndex.WantToStrongAtk);
			return;
		}
		// In melee range, movement stops and attacks or counters start directly, without the
		// action_delay used on the idle path. Any other task, WantToStrongAtk included, ends here.
		if (num < aiRecord.melee_range)
		{
			npc.moveState.moveDirection = Vector2.zero;
			if (currentTask == TaskIndex.WantToAtk)
			{
				ChangeState(npc.atkComboState[0]);
			}
			else if (currentTask == TaskIndex.WantToCounter)
			{
				ChangeState(npc.counterState);
			}
			else
			{
				EndCurrentTask();
			}
		}
		else if (num < aiRecord.strong_atk_range)
		{
			if (currentTask == TaskIndex.WantToStrongAtk)
			{
				npc.moveState.moveDirection = Vector2.zero;
				ChangeState(npc.superMoveState);
			}
			else
			{
				npc.moveState.moveDirection = npc.GetOpDirection();
			}
		}
		else
		{
			npc.moveState.moveDirection = npc.GetOpDirection();
		}
	}

	/// <summary>
	/// An attack combo alert shortens the block to 0.4s. This method has no isDelaying check.
	/// </summary>
	public void BlockStateThinking()
	{
		if (alertAtkCombo)
		{
			npc.blockState.SetBlockTime(0.4f);
		}
		float num = GetOpponentDistance();
		if (num < aiRecord.melee_range && WillActive(aiRecord.block_counter_rate))
		{
			SetTaskAndIdle(ChooseMeleeTask());
		}
	}

	/// <summary>
	/// After a strong attack, the NPC either dashes in or ends the task and returns to idle.
	/// </summary>
	public void StrongAtkThinging()
	{
		if (npc.dashState.CanEnterState() && WillActive(aiRecord.dash_atk_strong_rate))
		{
			ChangeState(npc.dashState);
		}
		else
		{
			EndCurrentTask();
		}
	}

	/// <summary>
	/// After a counter, an opponent still in melee range gets a follow-up attack task through idle.
	/// </summary>
	public void CounterThinging()
	{
		float num = GetOpponentDistance();
		if (num < aiRecord.melee_range)
		{
			SetTaskAndIdle(TaskIndex.WantToAtk);
		}
		else if (npc.dashState.CanEnterState() && WillActive(aiRecord.dash_atk_counter_rate))
		{
			ChangeState(npc.dashState);
		}
		else
		{
			EndCurrentTask();
		}
	}

	public void Alert(StateID stateID)
	{
		if (stateID == StateID.AtkComboStateID)
		{
			alertAtkCombo = true;
		}
		else if (stateID == StateID.SuperMoveStateID)
		{
			alertSuperMove = true;
		}
		else if (stateID == StateID.CounterStateID)
		{
			alertCounter = true;
		}
		else if (stateID == StateID.NormalMoveStateID)
		{
			alertNormalMove = true;
		}
	}

	public void AlertUltimateMove()
	{
		alertUltimateMove = true;
	}

	/// <summary>
	/// This clears the task and cancels any pending delayed change, but leaves the current state
	/// and alert flags as they are.
	/// </summary>
	public void ForceStopTask()
	{
		currentTask = TaskIndex.None;
		if (isDelaying)
		{
			StopCoroutine(delayRoutine);
			isDelaying = false;
		}
	}

	/// <summary>
	/// One roll from 0 to 99 is split into bands. For example, with atk_combo_rate 50 and
	/// atk_strong_rate 30: 0–49 gives WantToAtk, 50–79 gives WantToStrongAtk and 80–99 gives
	/// WantToCounter.
	/// </summary>
	public TaskIndex ChooseMeleeTask()
	{
		int num = UnityEngine.Random.Range(0, 10000) % 100;
		if (num < aiRecord.atk_combo_rate)
		{
			return TaskIndex.WantToAtk;
		}
		if (num < aiRecord.atk_combo_rate + aiRecord.atk_strong_rate)
		{
			return TaskIndex.WantToStrongAtk;
		}
		return TaskIndex.WantToCounter;
	}

	private float GetOpponentDistance()
	{
		return Vector3.Distance(selfTransform.position, npc._oppenent._trans.position);
	}

	/// <summary>
	/// Full ki ends charging. Otherwise it uses the same reactions as MoveStateThinking, and then
	/// within defend_move_range it may break off to start a melee task.
	/// </summary>
	public void ChargeEnergyStateThinking(bool isMaxKi)
	{
		if (isDelaying)
		{
			return;
		}
		if (isMaxKi)
		{
			EndCurrentTask();
			return;
		}
		if (alertNormalMove && WillActive(aiRecord.defend_rate))
		{
			npc.blockState.SetBlockTime(1.5f);
			ChangeState(npc.blockState);
			return;
		}
		if (alertUltimateMove)
		{
			if (npc.dashState.CanEnterState() && WillActive(aiRecord.dash_counter_rate))
			{
				ChangeState(npc.dashState);
				return;
			}
			if (WillActive(aiRecord.defend_rate))
			{
				npc.blockState.SetBlockTime(3.5f);
				ChangeState(npc.blockState);
				return;
			}
			if (npc.ultimateMoveState.CanEnterState() && WillActive(aiRecord.super_skill_rate))
			{
				SetTaskAndIdle(TaskIndex.WantToUltimateMove);
				return;
			}
		}
		float num = GetOpponentDistance();
		if (alertAtkCombo && num < aiRecord.defend_move_range && WillActive(aiRecord.counter_atk_rate))
		{
			npc.blockState.SetBlockTime(1f);
			ChangeState(npc.blockState);
			return;
		}
		if (alertSuperMove && num < aiRecord.defend_move_range && WillActive(aiRecord.counter_strong_atk_rate))
		{
			SetTaskAndIdle(TaskIndex.WantToAtk);
			return;
		}
		if (alertCounter && num < aiRecord.defend_move_range && WillActive(aiRecord.counter_counter_rate))
		{
			SetTaskAndIdle(TaskIndex.WantToStrongAtk);
			return;
		}
		if (num < aiRecord.defend_move_range && WillActive(aiRecord.melee_rate))
		{
			SetTaskAndIdle(ChooseMeleeTask());
		}
	}

	private void ChangeState(BasicState nextState)
	{
		npc.ChangeState(nextState);
	}

	/// <summary>
	/// While the skill can be entered, there is a fixed 60% chance to repeat it instead of ending
	/// the task.
	/// </summary>
	public void NormalMoveThinging()
	{
		if (npc.normalMoveState.CanEnterState() && WillActive(60))
		{
			npc.normalMoveState.ResetMove();
		}
		else
		{
			EndCurrentTask();
		}
	}

	public void ResetAlertData()
	{
		alertNormalMove = (alertUltimateMove = (alertAtkCombo = (alertSuperMove = (alertCounter = false))));
	}

	/// <summary>
	/// This only clears the task; it does not change state, unlike EndCurrentTask.
	/// </summary>
	public void CompleteTask()
	{
		currentTask = TaskIndex.None;
	}

	/// <summary>
	/// Routing through idle lets IdleStateThinking apply its range checks and delay to the new
	/// task.
	/// </summary>
	private void SetTaskAndIdle(TaskIndex task)
	{
		currentTask = task;
		npc.ChangeState(npc.idleState);
	}
}
