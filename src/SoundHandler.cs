using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sound effects. Each effect plays on a free AudioSource of this object; muting mutes them all.
/// </summary>
public class SoundHandler : MonoBehaviour
{
	public static SoundHandler _instance;

	private List<AudioSource> sources = new List<AudioSource>();
	private bool isMuted;

	void Awake()
	{
		if (_instance == null)
		{
			_instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Loads the clip from Resources and plays it. With playOnce, a clip that is still playing is
	/// not started again.
	/// </summary>
	public void Play(string path, bool loop, float volume, bool playOnce = false)
	{
		AudioClip clip = Resources.Load(path) as AudioClip;
		AudioSource source = null;
		foreach (AudioSource s in sources)
		{
			if (playOnce && s.isPlaying && s.clip != null && s.clip.name == clip.name)
			{
				return;
			}
			if (!s.isPlaying && source == null)
			{
				source = s;
			}
		}
		if (source == null)
		{
			source = gameObject.AddComponent<AudioSource>();
			sources.Add(source);
		}
		source.clip = clip;
		source.loop = loop;
		source.volume = volume;
		source.mute = isMuted;
		source.Play();
	}

	public void PlayButtonSfx()
	{
		Play("Sounds/SFX/button_1", false, 0.9f);
	}

	public void IsMuteEnabled(bool mute)
	{
		isMuted = mute;
		foreach (AudioSource s in sources)
		{
			s.mute = mute;
		}
	}
}
