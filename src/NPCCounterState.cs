/*
 * LoadData copies counterStateData for the current power level and registers its prefabs with
 * effectSpam, and EnterState then resets the phase flags, spawn counters and lunge speed from that
 * data. canCounterAtk stays set from EnterState until ExitState. Before ReloadState the fighter
 * slides along the direction fixed at entry, its speed multiplied by friction each frame until
 * moveTime. ReloadState restarts the clock, and from then on each projectile and effect spawns
 * once its timeCreate is passed.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Counter stance that lunges with a ghost trail, then plays the push and spawns its projectiles
/// and effects once ReloadState triggers it.
/// </summary>
public class NPCCounterState : BasicState
{
	private NpcControl _parent;
	private float _runStateTime;
	private float _counterSpeed;

	private Vector2 _counterDirection;

	private bool counterActive;
	private CounterStateData stateData;

	/// <summary>
	/// Counts the projectile entries already spawned; each spawn advances it by one.
	/// </summary>
	private int spawnProjectileIndex;
	private int spawnFXIndex;

	public NPCCounterState(NpcControl fighter) : base()
	{
		_stateID = StateID.CounterStateID;
		_parent = fighter;
	}

	/// <summary>
	/// Registers every counter prefab with effectSpam each time the data loads, ahead of any spawn.
	/// </summary>
	private void AddPrefabs()
	{
		for (int i = 0; i < stateData.particleFx.Length; i++)
		{
			_parent.effectSpam.AddNewPrefab(stateData.particleFx[i].prefab, 1, 5);
		}
		for (int i = 0; i < stateData.projectile.Length; i++)
		{
			_parent.effectSpam.AddNewPrefab(stateData.projectile[i].prefab, 1, 5);
		}
	}


	public override void LoadData()
	{
		stateData = _parent.currentPowerData.counterStateData;
		AddPrefabs();
	}



	public override void ReloadState(ReloadStateParam reloadData = null)
	{
		counterActive = true;
		// Restarting the clock makes timeCreate and counterTime count from the trigger, not from
		// the stance.
		_runStateTime = 0f;
		_parent.animator.Play("Push");
		_parent.ForceFacingEnemy();
		_parent.ghostEffect.StopGhostFx();
	}

	public override void ExcuseState()
	{
		if (counterActive)
		{
			int lenth = stateData.projectile.Length;

			// With timeCreate 0.1 and 0.3, the first entry spawns once the clock passes 0.1 and
			// the count becomes 1; the second spawns past 0.3, when 1 <= 1 still holds.
			for (int i = 0; i < lenth; i++)
			{
				// Each entry spawns once, in ascending timeCreate order.
				if (stateData.projectile[i].timeCreate < _runStateTime && spawnProjectileIndex <= i)
				{
					SpawnProjectile(i);
					spawnProjectileIndex++;
				}
			}
			for (int i = 0; i < stateData.particleFx.Length; i++)
			{
				if (stateData.particleFx[i].timeCreate < _runStateTime && spawnFXIndex <= i)
				{
					SpawnFX(i);
					spawnFXIndex++;
				}
			}
		}
		else if (_runStateTime < stateData.moveTime)
		{
			_parent.moveHandler.moveATK(_counterDirection * _counterSpeed * Time.deltaTime);
			// Friction scales the speed instead of subtracting from it: with spd 10 and friction
			// 0.9 the step speeds run 10, 9, 8.1.
			_counterSpeed *= stateData.friction;
		}
		else
		{
			_parent.ghostEffect.StopGhostFx();
		}
		_runStateTime += Time.deltaTime;
	}

	public override void CheckNextState()
	{
		// The AI is consulted once the landed counter's time has passed, or the stance's end time
		// when no counter landed.
		if (counterActive)
		{
			if (_runStateTime > stateData.counterTime)
			{
				// CounterThinging is called on every check for as long as the clock stays past
				// counterTime.
				_parent.aiControl.CounterThinging();
			}
		}
		else if (_runStateTime > stateData.endTime)
		{
			_parent.aiControl.CounterThinging();
		}
	}

	private void SpawnFX(int _index)
	{
		Transform fx = _parent.effectSpam.SpawnPrefab(stateData.particleFx[_index].prefab);
		// The offset goes through CalculatorSpawnPosition, and setting right turns the effect
		// toward the attack direction.
		fx.position = _parent.CalculatorSpawnPosition(stateData.particleFx[_index].offset);
		fx.right = _parent.GetAtkDirection();
	}

	private void SpawnProjectile(int _index)
	{
		Transform projectile = _parent.effectSpam.SpawnPrefab(stateData.projectile[_index].prefab);
		projectile.position = _parent.CalculatorSpawnPosition(stateData.projectile[_index].offset);
		projectile.right = _parent.GetAtkDirection();
		// GetComponent returns null when the projectile prefab has no BaseSkill, and StartSkill
		// then throws; the fighter is passed to StartSkill.
		projectile.GetComponent<BaseSkill>().StartSkill(_parent);
	}

	#region EnterState
	public override void EnterState()
	{
		// canCounterAtk stays true for the whole state, both stance and push, until ExitState
		// clears it.
		_parent.canCounterAtk = true;
		_parent.animator.Play("Counter_prepare");
		_parent.ghostEffect.RunGhostFx(_parent.currentPowerData.ghostColor);
		_parent.audioHandle.PlaySound(SoundIndex.COUNTER_ATK);
		counterActive = false;
		_runStateTime = 0f;

		spawnProjectileIndex = 0;
		spawnFXIndex = 0;
		_counterSpeed = stateData.spd;

		// The direction is fixed at entry, so the lunge does not follow the opponent; ReloadState
		// turns the fighter to face the opponent again.
		_counterDirection = _parent.GetAtkDirection();
	}
	#endregion

	public override void ExitState()
	{
		_parent.canCounterAtk = false;

		_parent.ghostEffect.StopGhostFx();
	}
}
