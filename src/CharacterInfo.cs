using System;
using UnityEngine;

/// <summary>
/// One power level of a fighter, loaded from CharacterInfo/{name} under Resources.
/// </summary>
public class CharacterInfo : ScriptableObject
{
    public string fighterName;
    public int maxHP;
    public float maxKI;
    public int def;
    public Color kiColor;
    public Color ghostColor;
    /// <summary>
    /// The Spine skin this level wears.
    /// </summary>
    public string animatorController;
    public Vector2 moveSpd;
    /// <summary>
    /// KI gained per second while charging.
    /// </summary>
    public float chargeKiSpd;
    public AtkStateData[] atkData;
    /// <summary>
    /// The strong rushing attack of the super move.
    /// </summary>
    public AtkStateData superMoveData;
    public DashStateData dashStateData;
    public CounterStateData counterStateData;
    public NormalMoveData normalMoveData;
    public UltimateMoveData ultimateMoveData;
    public HitData[] hitDataList;
    public SoundData[] soundData;
}

[Serializable]
public class AtkStateData
{
    public float spdMax;
    public float friction;
    public float moveTime;
    public float endTime;
    /// <summary>
    /// The HitData this attack deals.
    /// </summary>
    public HitDataIndexName hitIndex;
}

[Serializable]
public class NormalMoveData
{
    public float kiCost;
    public float endTime;
    public SpawnEntry particleFx;
    public SpawnEntry projectile;
}

[Serializable]
public class UltimateMoveData
{
    public float kiCost;
    public float chargeEnergyTime;
    public float endTime;
    public float pushSpeed;
    public SpawnEntry[] prepareFx;
    public SpawnEntry[] auraFx;
    public SpawnEntry projectile;
}

[Serializable]
public class HitData
{
    public HitDataIndexName index;
    public HitType hitType;
    public HitDirection hitDirection;
    public int dame;
    public bool canCounter;
    public bool canBreakBlock;
    public Transform hitFx;
    public SoundIndex hitSound;
    /// <summary>
    /// How long the hit fighter reels, and the speed it is knocked back at.
    /// </summary>
    public float stunTime;
    public float pushSpd;
}
