/*
 * Pairs a Texture2D with a Material; both references start null.
 */
using UnityEngine;

internal struct TextureMaterialPair
{
    public Texture2D texture2D;

    public Material material;
}
