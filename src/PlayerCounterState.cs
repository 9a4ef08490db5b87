/*
 * Runs the player's counter as a state: on entry it plays a preparation clip with a ghost trail
 * and slides the player along the attack direction, with the speed decaying each frame.
 * ReloadState switches it into the active counter and restarts the timer, so the projectiles and
 * particle effects from the power data spawn at their timeCreate offsets, and CheckNextState then
 * returns to idle after counterTime. If the counter never activates, the state ends after endTime
 * in block or idle, depending on the block input. LoadData must run before EnterState, because
 * EnterState reads stateData.
 */
using UnityEngine;
using DG.Tweening;

public class PlayerCounterState : BasicState
{ 
    PlayerControl _parent;

    public PlayerCounterState(PlayerControl fighter)
    {
        _stateID = StateID.CounterStateID;
        _parent = fighter;
    }

    float _runStateTime;
    float _counterSpeed;

    Vector2 _counterDirection = Vector2.zero;
    
    bool counterActive;
    CounterStateData stateData;

    void SpawnProjectile(int _index)
    {
        Transform _created = _parent.effectSpam.SpawnPrefab(stateData.projectile[_index].prefab);
        _created.position = _parent.CalculatorSpawnPosition(stateData.projectile[_index].offset);
        _created.right = _parent.GetAtkDirection();
        _created.GetComponent<BaseSkill>().StartSkill(_parent);
    }

    void SpawnFX(int _index)
    {
        Transform _created = _parent.effectSpam.SpawnPrefab(stateData.particleFx[_index].prefab);
        _created.position = _parent.CalculatorSpawnPosition(stateData.particleFx[_index].offset);
        _created.right = _parent.GetAtkDirection();
    }

    void AddPrefabs()
    {
        // Every particle and projectile prefab is registered with effectSpam whenever data loads,
        // before ExcuseState asks it to spawn them.
        int _count = stateData.particleFx.Length;

        for (int i = 0; i < _count; i++)
        {
            _parent.effectSpam.AddNewPrefab(stateData.particleFx[i].prefab, 1, 5);
        }

        _count = stateData.projectile.Length;

        for (int i = 0; i < _count; i++)
        {
            _parent.effectSpam.AddNewPrefab(stateData.projectile[i].prefab, 1, 5);
        }
    }

    int spawnProjectileIndex;
    int spawnFXIndex;

    public override void EnterState()
    {
        _parent.canCounterAtk = true;

        _parent.animator.Play("Counter_prepare");

        _parent.ghostEffect.RunGhostFx(_parent.currentPowerData.ghostColor);

        _parent.audioHandle.PlaySound(SoundIndex.COUNTER);

        counterActive = false;
        _runStateTime = 0;
        spawnProjectileIndex = 0;
        spawnFXIndex = 0;

        _counterSpeed = stateData.spd;

        _counterDirection = _parent.GetAtkDirection();

    }

    public override void LoadData()
    {
        stateData = _parent.currentPowerData.counterStateData;
        AddPrefabs();
    }



    public override void ExitState()
    {
        _parent.canCounterAtk = false;
        _parent.ghostEffect.StopGhostFx();
    }

    //------------------------ Excuse --------------------------//

    public override void ExcuseState()
    {
        if (counterActive)
        {
            // Create Skill // prject
            int _count = stateData.projectile.Length;

            for (int i = 0; i < _count; i++)
            {
                // The spawn index counts entries already spawned, so entry i fires once after its
                // time has passed; this relies on entries being in ascending timeCreate order,
                // e.g. times 0.1 and 0.3 at runStateTime 0.35 both spawn in one frame and leave
                // the index at 2.
                if (stateData.projectile[i].timeCreate < _runStateTime && spawnProjectileIndex <= i)
                {
                    SpawnProjectile(i);

                    spawnProjectileIndex += 1;
                }
            }

            _count = stateData.particleFx.Length;

            // FX
            for (int i = 0; i < _count; i++)
            {
                // Same one-shot rule as the projectiles, with its own index.
                if (stateData.particleFx[i].timeCreate < _runStateTime && spawnFXIndex <= i)
                {
                    SpawnFX(i);

                    spawnFXIndex += 1;
                }
            }
        }
        else if(_runStateTime < stateData.moveTime)
        {
            // move by

            Vector2 _move = _counterDirection * _counterSpeed * Time.deltaTime;

            _parent.moveHandler.moveATK(_move);

            // Friction multiplies the speed once per frame, e.g. spd 10 with friction 0.9 gives
            // 10, 9, 8.1 over three frames.
            _counterSpeed *= stateData.friction;
        }
        else
        {
            // Once moveTime has passed the slide is over, so the trail stops while the state waits
            // for endTime.
            _parent.ghostEffect.StopGhostFx();
        }
        
        _runStateTime += Time.deltaTime;
    }

    public override void CheckNextState()
    {

        if (counterActive)
        {
            // counterTime is counted from the reset in ReloadState, not from entering the state.
            if(_runStateTime > stateData.counterTime)
            {
                _parent.ChangeState(_parent.idleState);
            }
        }
        else
        {
            if(_runStateTime > stateData.endTime)
            {
                if (_parent.inputCtr.blockHold)
                {
                    _parent.ChangeState(_parent.blockState);
                }
                else
                {
                    _parent.ChangeState(_parent.idleState);
                }
            }
        }
    }

    public override void ReloadState(ReloadStateParam reloadData = null)
    {
        counterActive = true;
        // Resetting the clock makes the timeCreate values and counterTime relative to the moment
        // the counter activates; the spawn indices were already zeroed in EnterState.
        _runStateTime = 0.0f;
        _parent.animator.Play("Push");

        _parent.ghostEffect.StopGhostFx();

        _parent.ForceFacingEnemy();
    }

}
