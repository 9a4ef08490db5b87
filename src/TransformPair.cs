/*
 * Pairs a destination transform with a source transform; both start null.
 */
using UnityEngine;

internal struct TransformPair
{
    public Transform dest;

    public Transform src;
}
