/*
 * Pairs a menu clip with volume and pitch, which Play reapplies to the bound AudioSource each
 * time.
 */
using UnityEngine;

[System.Serializable]
public class MenuSound2 {

	public MenuSoundIndex soundIndex;
	public AudioClip clip;

	[Range(0,1)]
	public float volume = 0.7f;

	[Range(0.5f, 1.5f)]
	public float pitch = 1;

	private AudioSource source;

	/// <summary>
	/// Must run before Play, because Play uses this source.
	/// </summary>
	public void SetSource(AudioSource _source){
		this.source = _source;
		this.source.clip = this.clip;
	}

	public void Play(){
		this.source.volume = this.volume;
		this.source.pitch = this.pitch;
		this.source.Play();
	}
}
