/*
 * Inspector-editable playback settings for one sound, keyed by its SoundIndex.
 */
using System;
using UnityEngine;

[Serializable]
public class SoundData
{
    public SoundIndex soundIndex;
    public AudioClip clip;
    public float volume;
    public float pitch;
    public bool isLoop;
}
