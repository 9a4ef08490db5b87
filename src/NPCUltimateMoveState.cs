/*
 * Runs an NPC's ultimate attack as a timed sequence. Entry spends KI, plays the charge animation
 * and fixes the attack direction. Each frame then spawns the prepare effects and aura effects at
 * their configured times, fires the projectile once, and keeps the NPC open to dash attacks during
 * the charge window. Spawned objects that do not destroy themselves are tracked in two lists and
 * despawned when the projectile fires (prepare effects) or when the state exits. ReloadState
 * reports how the clash turned out: a loss applies a hit, an end returns to idle, and a hit keeps
 * the state running while the skill is pushed at random intervals.
 */
using System.Collections.Generic;
using UnityEngine;

public class NPCUltimateMoveState : BasicState
{
    NpcControl _parent;
    float _runStateTime = 0f;
    UltimateMoveData stateData;
    List<Transform> prepareFxSpawn;
    List<Transform> auraFxSpawn;

    bool isSpawnProjectile = false;
    /// <summary>
    /// Counts how many prepareFx entries have spawned. Entries must be listed in ascending
    /// timeCreate order; an entry listed earlier but due later is never spawned.
    /// </summary>
    int spawnPrepareFxIndex = 0;
    int spawnAuraFxIndex = 0;
    Vector3 atkDirection;

    bool hitUltimateMove = false;
    /// <summary>
    /// Countdown in seconds until the next push while hitUltimateMove is set. It is not reset on
    /// entry.
    /// </summary>
    float _pushUltimateMoveSpd = 0f;

    BaseSkill superSkill;
    void SpawnAuraEffect(int _index)
    {
        Transform obj = _parent.effectSpam.SpawnPrefab(stateData.auraFx[_index].prefab);
        obj.position = _parent.CalculatorSpawnPosition(stateData.auraFx[_index].offset);
        obj.right = atkDirection;
        // Objects that do not destroy themselves are kept so that ExitState can return them to the
        // pool.
        if (!stateData.auraFx[_index].isAutoDestroy)
        {
            auraFxSpawn.Add(obj);
        }
    }

    void AddPrefabs()
    {
        int count = stateData.prepareFx.Length;
        for (int i = 0; i < count; i++)
        {
            _parent.effectSpam.AddNewPrefab(stateData.prepareFx[i].prefab, 1, 5);
        }
        count = stateData.auraFx.Length;
        for (int i = 0; i < count; i++)
        {
            _parent.effectSpam.AddNewPrefab(stateData.auraFx[i].prefab, 1, 5);
        }
        _parent.effectSpam.AddNewPrefab(stateData.projectile.prefab, 1, 1);
    }
    public override void EnterState()
    {
        _parent.KI -= stateData.kiCost;
        _parent.audioHandle.PlaySound(SoundIndex.FINAL_SKILL_CHARGE);
        _parent.ForceFacingEnemy();
        _parent.animator.Play("Skill_Ultimate_1");
        // The direction is captured once, so every effect of this run faces the same way even if
        // the NPC turns.
        atkDirection = _parent.GetSkillDirection();
        _runStateTime = 0f;
        spawnAuraFxIndex = 0;
        spawnPrepareFxIndex = 0;
        isSpawnProjectile = false;
        hitUltimateMove = false;
    }
    public override void ExitState()
    {
        // Clears the dash window, tells the AI its task is complete, and returns every kept effect
        // to the pool.
        _parent.canBeDashAtk = false;
        _parent.aiControl.CompleteTask();
        if(auraFxSpawn.Count > 0)
        {
            _parent.effectSpam.DespawnPrefabs(auraFxSpawn);
            auraFxSpawn.Clear();
        }
        if(prepareFxSpawn.Count > 0)
        {
            _parent.effectSpam.DespawnPrefabs(prepareFxSpawn);
            prepareFxSpawn.Clear();
        }
    }
    public override void ExcuseState()
    {
        // The NPC can be dash-attacked only while the timer is before chargeEnergyTime.
        if (_runStateTime < stateData.chargeEnergyTime)
        {
            _parent.canBeDashAtk = true;
        }
        else
        {
            _parent.canBeDashAtk = false;
        }

        int count = stateData.prepareFx.Length;
        for (int i = 0; i < count; i++)
        {
            // Several entries can spawn in one frame. With times 0.1 and 0.5 and the timer at 0.6,
            // i=0 spawns and the counter becomes 1, then i=1 passes 1<=1 and spawns too.
            if (stateData.prepareFx[i].timeCreate < _runStateTime && spawnPrepareFxIndex <= i)
            {
                SpawnPrepareEffect(i);
                spawnPrepareFxIndex++;
            }
        }

        count = stateData.auraFx.Length;
        for (int i = 0; i < count; i++)
        {
            if (stateData.auraFx[i].timeCreate < _runStateTime && spawnAuraFxIndex <= i)
            {
                SpawnAuraEffect(i);
                spawnAuraFxIndex++;
            }
        }

        if (stateData.projectile.timeCreate < _runStateTime && !isSpawnProjectile)
        {
            SingletonMono<CameraFxHandle>.I.ShakeShort();
            SpawnProjectile();
            isSpawnProjectile = true;
        }

        // When the countdown drops below zero, the skill is pushed and a new wait of 0 to 0.4 s is
        // drawn. A wait of 0.25 s with 0.1 s frames goes 0.15, 0.05, -0.05, and the push happens
        // on the next frame.
        if (hitUltimateMove)
        {
            if (_pushUltimateMoveSpd < 0f)
            {
                _pushUltimateMoveSpd = Random.Range(0f, 0.4f);
                superSkill.OwnerPushSpeed(stateData.pushSpeed);
            }
            else
            {
                _pushUltimateMoveSpd -= Time.deltaTime;
            }
        }
        // The timer advances after all checks, so on the first frame it still reads zero and no
        // timeCreate of zero fires until the second frame.
        _runStateTime += Time.deltaTime;
    }
    public override void CheckNextState()
    {
        // After a clash hit, endTime no longer ends the state; leaving it depends on ReloadState.
        if(!hitUltimateMove)
        {
            if (_runStateTime > stateData.endTime)
            {
                _parent.ChangeState(_parent.idleState);
            }
        }
    }

    public override void ReloadState(ReloadStateParam reloadData)
    {
        if (reloadData != null)
        {
            SuperSkillReloadParam _param = reloadData as SuperSkillReloadParam;
            if(_param.isLosehitFight)
            {
                // Hides the GUI push button once the NPC loses the clash.
                SingletonMono<InGameGUI>.I.pushBtn.SetActive(false);
                _parent.OnGetHit(_parent.GetHitData(HitDataIndexName.ULTIMATE_MOVE_LOSE), Vector3.zero);
            }else if(_param.isEndSkill)
            {
                _parent.ChangeState(_parent.idleState);
            }else if(_param.isHitSuperSkill)
            {
                hitUltimateMove = true;
            }            
        }
    }

    public override bool CanEnterState()
    {
        if (_parent.KI >= stateData.kiCost)
        {
            return true;
        }
        return false;
    }

    void SpawnProjectile()
    {
        _parent.audioHandle.PlaySound(SoundIndex.FINAL_SKILL_LAUNCH);
        Transform obj = _parent.effectSpam.SpawnPrefab(stateData.projectile.prefab);
        obj.position = _parent.CalculatorSpawnPosition(stateData.projectile.offset);
        obj.right = atkDirection;
        superSkill = obj.GetComponent<BaseSkill>();
        superSkill.StartSkill(_parent);
        // A projectile that persists is kept in the aura list, so ExitState despawns it as well.
        if (!stateData.projectile.isAutoDestroy)
        {
            auraFxSpawn.Add(obj);
        }
        // Prepare effects are cleared as soon as the projectile launches, while aura effects last
        // until exit.
        if (prepareFxSpawn.Count > 0)
        {
            _parent.effectSpam.DespawnPrefabs(prepareFxSpawn);
            prepareFxSpawn.Clear();
        }
    }

    public NPCUltimateMoveState(NpcControl fighter) : base()
    {
        _stateID = StateID.UltimateMoveStateID;
        _parent = fighter;        
        // Both lists are created once and reused across entries; clearing them on exit keeps them
        // empty at each new entry.
        prepareFxSpawn = new List<Transform>();
        auraFxSpawn = new List<Transform>();
    }

    void SpawnPrepareEffect(int _index)
    {
        Transform obj = _parent.effectSpam.SpawnPrefab(stateData.prepareFx[_index].prefab);
        obj.position = _parent.CalculatorSpawnPosition(stateData.prepareFx[_index].offset);
        obj.right = atkDirection;
        if (!stateData.prepareFx[_index].isAutoDestroy)
        {
            prepareFxSpawn.Add(obj);
        }
    }

    public override void LoadData()
    {
        // Must run before EnterState, because the state's timings, costs and pooled prefabs all
        // come from stateData.
        stateData = _parent.currentPowerData.ultimateMoveData;
        AddPrefabs();
    }
}
