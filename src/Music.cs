/*
 * Holds one music track's settings; SetSource binds the clip to an AudioSource and enables
 * looping, after which Play and Stop control it.
 */
using UnityEngine;

[System.Serializable]
public class Music {

	public MusicIndex musicIndex;
	public AudioClip clip;

	[Range(0,1)]
	public float volume = 1f;

	[Range(0.5f, 1.5f)]
	public float pitch = 1;

	private AudioSource source;

	public void Play(){
		this.source.volume = this.volume;
		this.source.pitch = this.pitch;
		this.source.Play();
	}

	public void SetSource(AudioSource _source){
		this.source = _source;
		this.source.clip = this.clip;
		// With looping on, the track repeats until Stop.
		_source.loop = true;
	}

	public void Stop(){
		this.source.Stop();
	}
}
