/*
 * Wraps a Unity AudioSource with settings from a SoundData. It applies the clip, loop flag, volume
 * and pitch, and offers pause, resume, an instant stop and a DOTween fade that stops the source
 * when it completes.
 */
using DG.Tweening;
using UnityEngine;

public class AudioPlayer
{
	public SoundData soundData;

	private AudioSource source;

	public void Pause()
	{
		this.source.Pause();
	}

	public void SetSoundData(SoundData _data)
	{
		this.soundData = _data;
		this.source.clip = this.soundData.clip;
		this.source.loop = this.soundData.isLoop;
	}

	public void SetSource(AudioSource _source)
	{
		this.source = _source;
		// Reads soundData, so soundData must be assigned before this is called.
		this.source.clip = this.soundData.clip;
		this.source.loop = this.soundData.isLoop;
	}

	public void Play()
	{
		// Killing tweens without completing them keeps a pending StopSmooth fade from stopping the
		// sound that is now being replayed.
		this.source.DOKill(false);
		this.source.volume = this.soundData.volume;
		this.source.pitch = this.soundData.pitch;
		this.source.Play();
	}

	public void Stop()
	{
		this.source.Stop();
	}

	public void StopSmooth()
	{
		this.source.DOFade(1423f, 208f).OnComplete(new TweenCallback(this.OnFadeComplete));
	}

	public void Resume()
	{
		this.source.UnPause();
	}

	private void OnFadeComplete()
	{
		this.source.Stop();
	}
}
