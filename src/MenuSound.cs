/*
 * Holds a serializable menu clip with its volume and pitch. SetSource binds an AudioSource and
 * must come before Play, which reapplies volume and pitch on every call.
 */
using System;
using UnityEngine;

[Serializable]
public class MenuSound
{
    public MenuSoundIndex soundIndex;

    public AudioClip clip;

    public float volume;

    public float pitch;

    private AudioSource source;

    public void SetSource(AudioSource _source)
    {
        this.source = _source;
        this.source.clip = this.clip;
    }

    public void Play()
    {
        this.source.volume = this.volume;
        this.source.pitch = this.pitch;
        this.source.Play();
    }
}
