/*
 * An effect prefab paired with a position offset, serialized inside other data.
 */
using System;
using UnityEngine;

[Serializable]
public class FighterEffectItem
{
    public Transform prefab;

    public Vector3 offset;
}
