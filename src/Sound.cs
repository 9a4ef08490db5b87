/*
 * Wraps SoundData around an AudioSource: SetSource binds clip and loop flag, then Play, Pause,
 * Resume, Stop and StopSmooth drive playback, the last fading out through DOTween.
 */
using UnityEngine;
using DG.Tweening; 

public class Sound {
    public SoundData soundData;
    private AudioSource source;
    public void Pause(){
        this.source.Pause();
    }

    public void SetSoundData(SoundData _data){
        this.soundData = _data;
        this.source.clip = this.soundData.clip;
        this.source.loop = this.soundData.isLoop;
    }

    public void SetSource(AudioSource _source){
        this.source = _source;
        this.source.clip = this.soundData.clip;
        this.source.loop = this.soundData.isLoop;
    }

    public void Play(){
        // Kills a pending StopSmooth fade without completing it, so its Stop callback does not
        // fire after this Play.
        this.source.DOKill(false);
        this.source.volume = this.soundData.volume;
        this.source.pitch = this.soundData.pitch;
        this.source.Play();
    }

    public void Stop(){
        this.source.Stop();
    }

    public void StopSmooth(){
        
        // Fades to volume 0 over 0.4 seconds, then stops; volume stays 0 until Play resets it.
        this.source.DOFade(0, .4f).OnComplete(VoidEndSmooth);
    }

    public Sound(SoundData _data){
        this.soundData = _data;
    }

    private void VoidEndSmooth(){
        this.source.Stop();
    }
    public void Resume(){
        this.source.UnPause();
    }
}
