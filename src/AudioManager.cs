using System;
using UnityEngine;

/// <summary>
/// Plays the menu music and menu sounds, each entry through its own AudioSource on this object.
/// Music stays silent while the music setting is off, sounds while the sound setting is off.
/// </summary>
public class AudioManager : SingletonMono<AudioManager>
{
    public Music[] musics;
    public MenuSound2[] menuSounds;
    private Music currentMusic;

    private void Awake()
    {
        foreach (Music music in musics)
        {
            music.SetSource(gameObject.AddComponent<AudioSource>());
        }
        foreach (MenuSound2 sound in menuSounds)
        {
            sound.SetSource(gameObject.AddComponent<AudioSource>());
        }
    }

    public void PlayMusic(MusicIndex index)
    {
        StopMusic();
        if (!SingletonMono<DataManager>.I.isMusicOn)
        {
            return;
        }
        currentMusic = Array.Find(musics, music => music.musicIndex == index);
        if (currentMusic != null)
        {
            currentMusic.Play();
        }
    }

    public void StopMusic()
    {
        if (currentMusic != null)
        {
            currentMusic.Stop();
            currentMusic = null;
        }
    }

    public void PlaySound(MenuSoundIndex index)
    {
        if (!SingletonMono<DataManager>.I.isSoundOn)
        {
            return;
        }
        MenuSound2 sound = Array.Find(menuSounds, entry => entry.soundIndex == index);
        if (sound != null)
        {
            sound.Play();
        }
    }
}
