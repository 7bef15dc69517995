using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays sounds by id. A sound whose id names one of the templates is a copy of it, any other id
/// gets a blank voice. Pooled sounds are kept under this object and replayed; the music is one
/// voice that plays one id at a time.
/// </summary>
public class SoundManager : SingletonMonoBehaviour<SoundManager>
{
	public Sound[] sounds;
	public float musicVolume = 1f;
	public float sfxVolume = 1f;

	private Dictionary<string, Sound> pool = new Dictionary<string, Sound> ();
	private Sound music;

	protected override void Awake ()
	{
		base.Awake ();
		musicVolume = PlayerPrefs.GetFloat ("MusicVolume", musicVolume);
		sfxVolume = PlayerPrefs.GetFloat ("SFXVolume", sfxVolume);
	}

	private Sound CreateSound (string id)
	{
		Sound sound = null;
		if (sounds != null)
		{
			foreach (Sound template in sounds)
			{
				if (template != null && template.name == id)
				{
					sound = Instantiate (template) as Sound;
					break;
				}
			}
		}
		if (sound == null)
		{
			sound = new GameObject (id).AddComponent<Sound> ();
		}
		sound.name = id;
		sound.audio.volume = sfxVolume;
		return sound;
	}

	public Sound Play (string id)
	{
		Sound sound = CreateSound (id);
		sound.Play ();
		return sound;
	}

	public Sound Play (string id, Vector3 position)
	{
		Sound sound = CreateSound (id);
		sound.Play (position);
		return sound;
	}

	/// <summary>
	/// The sound is parented to follow, so it moves with it.
	/// </summary>
	public Sound Play (string id, Transform follow)
	{
		Sound sound = CreateSound (id);
		sound.transform.parent = follow;
		sound.transform.localPosition = Vector3.zero;
		sound.Play ();
		return sound;
	}

	public void PoolSound (string id)
	{
		if (!pool.ContainsKey (id))
		{
			Sound sound = CreateSound (id);
			sound.transform.parent = transform;
			pool[id] = sound;
		}
	}

	/// <summary>
	/// An id that was never pooled is pooled on first use.
	/// </summary>
	public void PlayPool (string id, Vector3 pos)
	{
		PoolSound (id);
		pool[id].Play (pos);
	}

	public void ClearPool ()
	{
		foreach (Sound sound in pool.Values)
		{
			if (sound != null)
			{
				Destroy (sound.gameObject);
			}
		}
		pool.Clear ();
	}

	public void PlayFromPlayList (string id)
	{
		StopMusic ();
		music = CreateSound (id);
		music.transform.parent = transform;
		music.audio.volume = musicVolume;
		music.Play ();
	}

	public bool IsMusicPlaying (string id)
	{
		return music != null && music.name == id;
	}

	public void StopMusic ()
	{
		if (music != null)
		{
			Destroy (music.gameObject);
		}
		music = null;
	}

	public void ChangeMusicVolume (float volume)
	{
		musicVolume = volume;
		PlayerPrefs.SetFloat ("MusicVolume", volume);
		if (music != null)
		{
			music.audio.volume = volume;
		}
	}

	public void ChangeSFXVolume (float volume)
	{
		sfxVolume = volume;
		PlayerPrefs.SetFloat ("SFXVolume", volume);
		foreach (Sound sound in pool.Values)
		{
			if (sound != null)
			{
				sound.audio.volume = volume;
			}
		}
	}
}
