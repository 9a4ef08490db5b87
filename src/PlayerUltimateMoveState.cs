/*
 * Drives the ultimate from one clock. EnterState pays kiCost, alerts the opponent and resets the
 * spawn cursors; each ExcuseState spawns prepare and aura effects whose time has passed, launches
 * the beam once, and forwards push input during a clash. ReloadState takes the clash outcome: a
 * clash start sets hitUltimateMove and shows the push button, a lost clash applies the lose hit,
 * and an end returns to idle. Kept effects sit in two lists that the launch and ExitState despawn.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Ultimate attack. It alerts the opponent, runs a charge window, prepare and aura effects spawned
/// on a timeline and the beam launch. In a beam clash the push button shows and each push input
/// drives the beam forward; ReloadState starts or ends the clash.
/// </summary>
public class PlayerUltimateMoveState : BasicState
{
    private PlayerControl _parent;
    private float _runStateTime;
    private UltimateMoveData stateData;
    private List<Transform> prepareFxSpawn;
    /// <summary>
    /// Kept aura effects, plus the beam when it does not auto-destroy; cleared only in ExitState.
    /// </summary>
    private List<Transform> auraFxSpawn;

    private bool isSpawnProjectile;
    /// <summary>
    /// Cursor to the next unspawned prepareFx entry; entries must be sorted by timeCreate, since
    /// the loop stops at the first one still in the future.
    /// </summary>
    private int spawnPrepareFxIndex;
    private int spawnAuraFxIndex;
    private Vector3 atkDirection;

    private bool hitUltimateMove;
    private BaseSkill superSkill;

    public PlayerUltimateMoveState(PlayerControl fighter)
    {
        _stateID = StateID.UltimateMoveStateID;
        _parent = fighter;
        prepareFxSpawn = new List<Transform>();
        auraFxSpawn = new List<Transform>();
    }

    public override void LoadData()
    {
        stateData = _parent.currentPowerData.ultimateMoveData;
        for (int i = 0; i < stateData.prepareFx.Length; i++)
        {
            _parent.effectSpam.AddNewPrefab(stateData.prepareFx[i].prefab, 1, 5);
        }
        for (int i = 0; i < stateData.auraFx.Length; i++)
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
        // The charge window starts at once, so the alerted AI may answer with a dash attack.
        _parent.canBeDashAtk = true;
        _parent._oppenent.AlertUltimateMove();
        atkDirection = _parent.GetOpDirection();
        _runStateTime = 0f;
        spawnAuraFxIndex = 0;
        spawnPrepareFxIndex = 0;
        isSpawnProjectile = false;
        hitUltimateMove = false;
    }

    public override void ExitState()
    {
        _parent.canBeDashAtk = false;
        SingletonMono<InGameGUI>.I.pushBtn.SetActive(false);
        if (auraFxSpawn.Count > 0)
        {
            _parent.effectSpam.DespawnPrefabs(auraFxSpawn);
            auraFxSpawn.Clear();
        }
        if (prepareFxSpawn.Count > 0)
        {
            _parent.effectSpam.DespawnPrefabs(prepareFxSpawn);
            prepareFxSpawn.Clear();
        }
    }

    public override void ExcuseState()
    {
        // Dash attacks are open only while the clock is under chargeEnergyTime; e.g. with 1.5, the
        // flag turns false on the first frame that starts at or past 1.5.
        _parent.canBeDashAtk = _runStateTime < stateData.chargeEnergyTime;

        // Catches up on every entry whose time has passed; e.g. times 0.1, 0.3 and 0.9 at clock
        // 0.5 spawn the first two and leave the cursor at 2.
        for (int i = spawnPrepareFxIndex; i < stateData.prepareFx.Length && stateData.prepareFx[i].timeCreate < _runStateTime; i++)
        {
            SpawnEffect(stateData.prepareFx[i], prepareFxSpawn);
            spawnPrepareFxIndex++;
        }
        for (int i = spawnAuraFxIndex; i < stateData.auraFx.Length && stateData.auraFx[i].timeCreate < _runStateTime; i++)
        {
            SpawnEffect(stateData.auraFx[i], auraFxSpawn);
            spawnAuraFxIndex++;
        }

        if (stateData.projectile.timeCreate < _runStateTime && !isSpawnProjectile)
        {
            SingletonMono<CameraFxHandle>.I.ShakeShort();
            SpawnProjectile();
            isSpawnProjectile = true;
        }

        // superSkill is set at launch, so this relies on the clash starting after SpawnProjectile.
        if (hitUltimateMove && _parent.inputCtr.push)
        {
            superSkill.OwnerPushSpeed(stateData.pushSpeed);
        }
        _runStateTime += Time.deltaTime;
    }

    public override void CheckNextState()
    {
        // While the clash runs, endTime is ignored; ReloadState ends it.
        if (!hitUltimateMove && _runStateTime > stateData.endTime)
        {
            _parent.ChangeState(_parent.idleState);
        }
    }

    public override void ReloadState(ReloadStateParam reloadData = null)
    {
        // Only a SuperSkillReloadParam is acted on; any other param, or null, is ignored.
        SuperSkillReloadParam _param = reloadData as SuperSkillReloadParam;
        if (_param == null)
        {
            return;
        }
        // The checks are exclusive and ordered: a loss outranks the end flag, which outranks a
        // clash start.
        if (_param.isLosehitFight)
        {
            SingletonMono<InGameGUI>.I.pushBtn.SetActive(false);
            // A lost clash hides the push button and hits this fighter with its own
            // ULTIMATE_MOVE_LOSE data; hitUltimateMove is not cleared here.
            _parent.OnGetHit(_parent.GetHitData(HitDataIndexName.ULTIMATE_MOVE_LOSE), Vector3.zero);
        }
        else if (_param.isEndSkill)
        {
            _parent.ChangeState(_parent.idleState);
        }
        else if (_param.isHitSuperSkill)
        {
            hitUltimateMove = true;
            SingletonMono<InGameGUI>.I.pushBtn.SetActive(true);
        }
    }

    public override bool CanEnterState()
    {
        return _parent.KI >= stateData.kiCost;
    }

    /// <summary>
    /// Effects without auto-destroy are kept in list, so ExitState can despawn them.
    /// </summary>
    void SpawnEffect(SpawnEntry entry, List<Transform> list)
    {
        Transform obj = _parent.effectSpam.SpawnPrefab(entry.prefab);
        obj.position = _parent.CalculatorSpawnPosition(entry.offset);
        obj.right = atkDirection;
        if (!entry.isAutoDestroy)
        {
            list.Add(obj);
        }
    }

    void SpawnProjectile()
    {
        _parent.audioHandle.PlaySound(SoundIndex.FINAL_SKILL_LAUNCH);
        Transform obj = _parent.effectSpam.SpawnPrefab(stateData.projectile.prefab);
        obj.position = _parent.CalculatorSpawnPosition(stateData.projectile.offset);
        obj.right = atkDirection;
        superSkill = obj.GetComponent<BaseSkill>();
        superSkill.StartSkill(_parent);
        if (!stateData.projectile.isAutoDestroy)
        {
            // The beam joins auraFxSpawn, not prepareFxSpawn, so the despawn just below leaves it
            // alive until ExitState.
            auraFxSpawn.Add(obj);
        }
        // The prepare effects end once the beam launches.
        if (prepareFxSpawn.Count > 0)
        {
            _parent.effectSpam.DespawnPrefabs(prepareFxSpawn);
            prepareFxSpawn.Clear();
        }
    }
}
