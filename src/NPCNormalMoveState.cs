/*
 * Runs an NPC's basic ranged attack as one state of its state machine. Entering or restarting
 * spends KI, turns the NPC toward its enemy and plays one of two attack animations, alternating
 * between them. Each frame advances a timer that spawns a pooled particle effect and then a
 * projectile once per run, and once endTime passes the AI controller picks what happens next.
 * LoadData must run before the state is used, because it fills stateData and registers both
 * prefabs with the effect pool.
 */
using UnityEngine;

public class NPCNormalMoveState : BasicState
{
    private NpcControl _parent;
    private bool isLeftHand;
    private float _runStateTime;
    private NormalMoveData stateData;
    private bool isSpawnParticle;
    private bool isSpawnProjectile;

    public NPCNormalMoveState(NpcControl fighter) : base()
    {
        _stateID = StateID.NormalMoveStateID;
        _parent = fighter;
    }
    public void ResetMove()
    {
        // Restarts the attack without leaving the state. The hand is flipped first, so
        // back-to-back restarts alternate animations the same way that exit followed by entry
        // does.
        isLeftHand = !isLeftHand;
        // KI is charged again on every restart; only entry goes through CanEnterState.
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
        _runStateTime = 0f;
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
        _runStateTime = 0f;
    }
    public override void ExcuseState()
    {
        _runStateTime += Time.deltaTime;
        // The flags hold each spawn to once per run. The comparison is strict: with timeCreate 0.2
        // and 0.1 s frames, the spawn happens on the frame the timer passes 0.2, not on the frame
        // it reaches 0.2.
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
        // Past endTime, the choice of next state is left to the AI controller rather than made
        // here.
        if (_runStateTime > stateData.endTime)
        {
            _parent.aiControl.NormalMoveThinging();
        }
    }

    public override void ExitState()
    {
        // Flipping on exit makes the next entry play the other hand's animation.
        isLeftHand = !isLeftHand;
    }

    public override bool CanEnterState()
    {
        // KI equal to the cost is enough, so one attack can bring KI to exactly zero.
        if (_parent.KI >= stateData.kiCost)
        {
            return true;
        }
        return false;
    }

    public override void LoadData()
    {
        stateData = _parent.currentPowerData.normalMoveData;
        // Pre-registers both prefabs so that SpawnPrefab can supply instances during the attack.
        _parent.effectSpam.AddNewPrefab(stateData.projectile.prefab, 5, 10);
        _parent.effectSpam.AddNewPrefab(stateData.particleFx.prefab, 3, 10);
    }

    private void SpawnParticleFX()
    {
        var spawner = _parent.effectSpam.SpawnPrefab(stateData.particleFx.prefab);
        spawner.position = _parent.CalculatorSpawnPosition(stateData.particleFx.offset);
        // Setting right points the spawned object's local x axis along the attack direction.
        spawner.right = _parent.GetSkillDirection();
    }

    private void SpawnProjectile()
    {
        var spawner = _parent.effectSpam.SpawnPrefab(stateData.projectile.prefab);
        spawner.position = _parent.CalculatorSpawnPosition(stateData.projectile.offset);
        spawner.right = _parent.GetSkillDirection();
        // The projectile's own skill logic starts with this NPC passed as its owner.
        spawner.GetComponent<BaseSkill>().StartSkill(_parent);
    }
}
