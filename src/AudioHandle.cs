/*
 * Keeps one Sound per SoundData entry, each driving its own AudioSource on a newly created
 * GameObject, and routes play, stop, fade, pause and resume requests to entries by SoundIndex.
 * InitAudio or ReinitAudio must run first: they read the sound setting from DataManager and build
 * the array. Every other method returns at once when that setting was off. LoadAudio and
 * ReloadAudio swap new data into the existing entries by position.
 */
using UnityEngine;

public class AudioHandle : MonoBehaviour
{

	/// <summary>
	/// Built only by InitAudio and ReinitAudio, and stays null while sound is off.
	/// </summary>
	private Sound[] sounds;

	/// <summary>
	/// False by default until InitAudio or ReinitAudio copies the inverted DataManager setting;
	/// while it is true every public method does nothing.
	/// </summary>
	private bool isSoundOff;

	/// <summary>
	/// Replaces data by position, so entry i gets _soundList[i]; the list must be no longer than
	/// sounds, and any extra entries keep their old data.
	/// </summary>
	public void LoadAudio(SoundData[] _soundList)
	{
		if (isSoundOff)
		{
			return;
		}
		int num = _soundList.Length;
		for (int i = 0; i < num; i++)
		{
			sounds[i].SetSoundData(_soundList[i]);
		}
	}

	public void InitAudio(SoundData[] _soundList)
	{
		this.isSoundOff = !SingletonMono<DataManager>.I.isSoundOn;
		if (this.isSoundOff)
		{
			return;
		}
		int num = _soundList.Length;
		// Each call replaces the whole array, so sounds built by an earlier call are no longer
		// reachable through this component.
		this.sounds = new Sound[num];
		for (int i = 0; i < num; i++)
		{
			this.sounds[i] = new Sound(_soundList[i]);
			// The name is the owner's name plus the index, so an owner named "Player" gets
			// "Player_sound_0", "Player_sound_1" and so on.
			GameObject gameObject = new GameObject(base.gameObject.name + "_sound_" + i.ToString());
			this.sounds[i].SetSource(gameObject.AddComponent<AudioSource>());
		}
	}

	/// <summary>
	/// Stops only the first entry whose index matches; any later entry with the same index keeps
	/// playing.
	/// </summary>
	public void HaltSound(SoundIndex _index)
	{
		if (this.isSoundOff)
		{
			return;
		}
		int num = this.sounds.Length;
		for (int i = 0; i < num; i++)
		{
			if (this.sounds[i].soundData.soundIndex == _index)
			{
				this.sounds[i].Stop();
				return;
			}
		}
	}

	public void StopSound(SoundIndex _index)
	{
		if (this.isSoundOff)
		{
			return;
		}
		int num = this.sounds.Length;
		for (int i = 0; i < num; i++)
		{
			if (this.sounds[i].soundData.soundIndex == _index)
			{
				this.sounds[i].Stop();
				return;
			}
		}
	}

	public void PlaySound(SoundIndex _index)
	{
		if (this.isSoundOff)
		{
			return;
		}
		int num = this.sounds.Length;
		for (int i = 0; i < num; i++)
		{
			if (this.sounds[i].soundData.soundIndex == _index)
			{
				this.sounds[i].Play();
				return;
			}
		}
	}

	public void StopSoundSmooth(SoundIndex _index)
	{
		if (this.isSoundOff)
		{
			return;
		}
		int num = this.sounds.Length;
		for (int i = 0; i < num; i++)
		{
			if (this.sounds[i].soundData.soundIndex == _index)
			{
				this.sounds[i].StopSmooth();
				return;
			}
		}
	}

	/// <summary>
	/// Unlike the play and stop methods, the loop does not return on a match, so every entry
	/// sharing the index is paused.
	/// </summary>
	public void PauseSound(SoundIndex _index)
	{
		if (this.isSoundOff)
		{
			return;
		}
		int num = this.sounds.Length;
		for (int i = 0; i < num; i++)
		{
			if (this.sounds[i].soundData.soundIndex == _index)
			{
				this.sounds[i].Pause();
			}
		}
	}
	public void ResumeSound(SoundIndex _index)
	{
		if (this.isSoundOff)
		{
			return;
		}
		int num = this.sounds.Length;
		for (int i = 0; i < num; i++)
		{
			if (this.sounds[i].soundData.soundIndex == _index)
			{
				this.sounds[i].Resume();
			}
		}
	}

	/// <summary>
	/// Runs the same steps as InitAudio, building a fresh array and fresh GameObjects each time it
	/// is called.
	/// </summary>
	public void ReinitAudio(SoundData[] _soundList)
	{
		this.isSoundOff = !SingletonMono<DataManager>.I.isSoundOn;
		if (this.isSoundOff)
		{
			return;
		}
		int num = _soundList.Length;
		this.sounds = new Sound[num];
		for (int i = 0; i < num; i++)
		{
			this.sounds[i] = new Sound(_soundList[i]);
			GameObject gameObject = new GameObject(base.gameObject.name + "_sound_" + i.ToString());

			this.sounds[i].SetSource(gameObject.AddComponent<AudioSource>());
		}
	}

	public void ReloadAudio(SoundData[] _soundList)
	{
		if (this.isSoundOff)
		{
			return;
		}
		int num = _soundList.Length;
		for (int i = 0; i < num; i++)
		{
			this.sounds[i].SetSoundData(_soundList[i]);
		}
	}

	/// <summary>
	/// Pauses every entry, whatever index is passed.
	/// </summary>
	public void PauseAllSounds(SoundIndex _index)
	{
		if (this.isSoundOff)
		{
			return;
		}
		int num = this.sounds.Length;
		for (int i = 0; i < num; i++)
		{
			this.sounds[i].Pause();
		}
	}

	public void FadeOutSound(SoundIndex _index)
	{
		if (this.isSoundOff)
		{
			return;
		}
		int num = this.sounds.Length;
		for (int i = 0; i < num; i++)
		{
			if (this.sounds[i].soundData.soundIndex == _index)
			{
				this.sounds[i].StopSmooth();
				return;
			}
		}
	}

	/// <summary>
	/// Plays the first matching entry only.
	/// </summary>
	public void PlayFirstSound(SoundIndex _index)
	{
		if (this.isSoundOff)
		{
			return;
		}
		int num = this.sounds.Length;
		for (int i = 0; i < num; i++)
		{
			if (this.sounds[i].soundData.soundIndex == _index)
			{
				this.sounds[i].Play();
				return;
			}
		}
	}

	/// <summary>
	/// Resumes every entry, whatever index is passed.
	/// </summary>
	public void ResumeAllSounds(SoundIndex _index)
	{
		if (this.isSoundOff)
		{
			return;
		}
		int num = this.sounds.Length;
		for (int i = 0; i < num; i++)
		{
			this.sounds[i].Resume();
		}
	}
}
