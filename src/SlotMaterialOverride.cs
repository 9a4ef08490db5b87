/*
 * Serializable entry that assigns a material to a named slot, with a disable flag.
 */
using System;
using UnityEngine;

[Serializable]
internal struct SlotMaterialOverride
{
    public bool overrideDisabled;
    public string slotName;
    public Material material;
}
