/*
 * Fires ki blasts on a per-shot timer. EnterState pays kiCost, faces the opponent and picks the
 * hand animation; ExcuseState records a repeat press and spawns the particle and projectile when
 * their timeCreate passes; after endTime CheckNextState restarts the shot in place or returns to
 * idle. isLeftHand persists between entries, flipped by ExitState or ResetMove, so shots alternate
 * hands even across separate uses.
 */
using UnityEngine;

/// <summary>
/// Ki blast. Each shot uses the other hand from the previous one, spawns one particle effect and
/// one projectile at set times; pressing the ki key again fires the next shot once endTime has
/// passed, if KI allows.
/// </summary>
public class PlayerNormalMoveState : BasicState
{
    private PlayerControl _parent;
    private bool isLeftHand;
    private float _runStateTime;
    private NormalMoveData stateData;
    /// <summary>
    /// These flags keep each spawn to once per shot, since its time test stays true on every later
    /// frame.
    /// </summary>
    private bool isSpawnParticle;
    private bool isSpawnProjectile;
    /// <summary>
    /// Any ki press during the shot counts, but it is only acted on at endTime.
    /// </summary>
    private bool isNextMove;

    public PlayerNormalMoveState(PlayerControl fighter)
    {
        _stateID = StateID.NormalMoveStateID;
        _parent = fighter;
    }

    /// <summary>
    /// Restarts the shot without leaving the state; the hand flips here because ExitState does
    /// not run.
    /// </summary>
    void ResetMove()
    {
        isLeftHand = !isLeftHand;
        EnterState();
    }

    public override void EnterState()
    {
        _parent.KI -= stateData.kiCost;
        _parent.ForceFacingEnemy();
        _parent.audioHandle.PlaySound(SoundIndex.NORMAL_SKILL);
        if (isLeftHand)
        {
            _parent.animator.Play("Normal_Skill_0");
        }
        else
        {
            _parent.animator.Play("Normal_Skill_1");
        }
        isSpawnParticle = false;
        isSpawnProjectile = false;
        isNextMove = false;
        _runStateTime = 0f;
    }

    public override void ExcuseState()
    {
        if (_parent.inputCtr.ki)
        {
            isNextMove = true;
        }
        _runStateTime += Time.deltaTime;
        if (_runStateTime > stateData.particleFx.timeCreate && !isSpawnParticle)
        {
            SpawnParticleFX();
            isSpawnParticle = true;
        }
        if (_runStateTime > stateData.projectile.timeCreate && !isSpawnProjectile)
        {
            SpawnProjectile();
            isSpawnProjectile = true;
        }
    }

    public override void CheckNextState()
    {
        if (_runStateTime > stateData.endTime)
        {
            // A repeat goes through ResetMove, whose EnterState pays KI again; without enough KI
            // the shot ends in idle.
            if (isNextMove && CanEnterState())
            {
                ResetMove();
            }
            else
            {
                _parent.ChangeState(_parent.idleState);
            }
        }
    }

    public override void ExitState()
    {
        isLeftHand = !isLeftHand;
    }

    public override bool CanEnterState()
    {
        return _parent.KI >= stateData.kiCost;
    }

    public override void LoadData()
    {
        stateData = _parent.currentPowerData.normalMoveData;
        // Registers both shot prefabs with effectSpam when power data loads, before any
        // SpawnPrefab call for them.
        _parent.effectSpam.AddNewPrefab(stateData.projectile.prefab, 5, 10);
        _parent.effectSpam.AddNewPrefab(stateData.particleFx.prefab, 3, 10);
    }

    private void SpawnParticleFX()
    {
        Transform spawner = _parent.effectSpam.SpawnPrefab(stateData.particleFx.prefab);
        spawner.position = _parent.CalculatorSpawnPosition(stateData.particleFx.offset);
        // Aligns the effect's right (x) axis with GetOpDirection, as the projectile below is.
        spawner.right = _parent.GetOpDirection();
    }

    private void SpawnProjectile()
    {
        Transform spawner = _parent.effectSpam.SpawnPrefab(stateData.projectile.prefab);
        spawner.position = _parent.CalculatorSpawnPosition(stateData.projectile.offset);
        spawner.right = _parent.GetOpDirection();
        // The projectile gets its owner through StartSkill only after it is placed and aimed.
        spawner.GetComponent<BaseSkill>().StartSkill(_parent);
    }
}
