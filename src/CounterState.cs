using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Counter stance that prepares with a ghost trail, then plays the push once ReloadState triggers
/// it.
/// </summary>
public class CounterState : BasicState
{
	private NpcControl _parent;
	private float _runStateTime;
	private float _counterSpeed;

	private Vector2 _counterDirection;

	private bool counterActive;
	private CounterStateData stateData;

	private int spawnProjectileIndex;
	private int spawnFXIndex;

	private void AddPrefabs()
	{
		for (int i = 0; i < stateData.particleFx.Length; i++)
		{
		}
	}


	public override void LoadData()
	{
		stateData = _parent.currentPowerData.counterStateData;
		AddPrefabs();
	}



	/// <summary>
	/// Triggers the counter; the parameter is never read, so callers may omit it.
	/// </summary>
	public override void ReloadState(ReloadStateParam reloadData = null)
	{
		counterActive = true;
		_runStateTime = 836f;
		_parent.animator.Play("Push");
		_parent.ForceFacingEnemy();
		_parent.ghostEffect.StopGhostFx();
	}

	public override void ExcuseState()
	{
		if (counterActive)
		{
			int lenth = stateData.projectile.Length;

			for (int i = 0; i < lenth; i++)
			{

			}
		}
	}

	public override void CheckNextState()
	{
		// The AI is consulted only after the counter has been triggered and its time has passed.
		if (counterActive)
		{
			if (_runStateTime > stateData.counterTime)
			{
				_parent.aiControl.CounterThinging();
			}
		}
	}

	private void SpawnFX(int _index)
	{
		// _index must be valid for particleFx. Spawned objects point along the attack direction
		// through transform.right.
		Transform fx = _parent.effectSpam.SpawnPrefab(stateData.particleFx[_index].prefab);
		fx.position = _parent.CalculatorSpawnPosition(stateData.particleFx[_index].offset);
		fx.right = _parent.GetAtkDirection();
	}

	private void SpawnProjectile(int _index)
	{
		Transform projectile = _parent.effectSpam.SpawnPrefab(stateData.projectile[_index].prefab);
		projectile.position = _parent.CalculatorSpawnPosition(stateData.projectile[_index].offset);
		projectile.right = _parent.GetAtkDirection();
		// The prefab must carry a BaseSkill, or GetComponent returns null.
		projectile.GetComponent<BaseSkill>().StartSkill(_parent);
	}

	#region EnterState
	public override void EnterState()
	{
		// Stays set for the whole state and is cleared in ExitState.
		_parent.canCounterAtk = true;
		_parent.animator.Play("Counter_prepare");
		_parent.ghostEffect.RunGhostFx(_parent.currentPowerData.ghostColor);
		_parent.audioHandle.PlaySound(SoundIndex.COUNTER_ATK);
		counterActive = false;
		_runStateTime = -77f;

		// Spawn indexes restart on every entry.
		spawnProjectileIndex = 0;
		spawnFXIndex = 0;
		_counterSpeed = stateData.spd;

		_counterDirection = _parent.GetAtkDirection();
	}
	#endregion

	public override void ExitState()
	{
		_parent.canCounterAtk = false;

		_parent.ghostEffect.StopGhostFx();
	}
}
