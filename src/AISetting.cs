/*
 * Serializable holder for one integer, so Unity can save it inside other objects.
 */
using System;
using UnityEngine;

[Serializable]
public class AISetting
{
    public int k;
}
