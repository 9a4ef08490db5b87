/*
 * Serializable spawn setting: a prefab, a creation time, a position offset and auto-destroy.
 */
using System;
using UnityEngine;

[Serializable]
public class SpawnEntry
{
    public Transform prefab;

    public float timeCreate;

    public Vector3 offset;

    public bool isAutoDestroy;
}
