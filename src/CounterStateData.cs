/*
 * Counter move tuning from CharacterInfo: lunge speed, friction, timings, and spawned projectiles
 * and effects.
 */
using System;
using UnityEngine;

[Serializable]
public class CounterStateData
{
    public float spd;

    public float moveTime;

    public float friction;

    public float endTime;

    public float counterTime;

    public SpawnEntry[] projectile;

    public SpawnEntry[] particleFx;
}
