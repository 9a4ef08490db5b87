/*
 * Serializable pairing of an original and a replacement material, with a disable flag.
 */
using System;
using UnityEngine;

[Serializable]
internal struct MaterialSwap
{
    public bool overrideDisabled;
    public Material originalMaterial;
    public Material replacementMaterial;
}
