/*
 * Holds a serializable music clip with its volume and pitch. SetSource binds an AudioSource set to
 * loop, and must come before Play or Stop.
 */
using System;
using UnityEngine;

[Serializable]
public class MusicTrack
{
	public MusicIndex musicIndex;

	public AudioClip clip;

	public float volume;

	public float pitch;

	private AudioSource source;

	public void SetSource(AudioSource _source)
	{
		this.source = _source;
		this.source.clip = this.clip;
		_source.loop = true;
	}

	public void Stop()
	{
		this.source.Stop();
	}

    public void Play()
	{
		this.source.volume = this.volume;
		this.source.pitch = this.pitch;
		this.source.Play();
	}
}
