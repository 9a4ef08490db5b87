using System;
using Modules.Sound;
using UnityEngine;

/// <summary>
/// Unity serializes these fields by name, so renaming spd or any other field loses its Inspector
/// values.
/// </summary>
[Serializable]
public class DashAttackConfig
{
    public float spd;

    public float moveTime;

    public float friction;

    public float endTime;

    public float counterTime;

    public Projectile[] projectile;

    public ParticleEffect[] particleFx;
}
