using UnityEngine;

/// <summary>
/// Background music on one looping AudioSource.
/// </summary>
public class SoundManager : MonoBehaviour
{
	public static SoundManager _instance;

	private AudioSource musicSource;

	void Awake()
	{
		if (_instance == null)
		{
			_instance = this;
			DontDestroyOnLoad(gameObject);
			musicSource = gameObject.AddComponent<AudioSource>();
			musicSource.loop = true;
		}
		else
		{
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Plays the music at path; the same music that is already playing goes on unless restart is set.
	/// </summary>
	public void PlayBG(string path, bool restart = false)
	{
		AudioClip clip = Resources.Load(path) as AudioClip;
		if (!restart && musicSource.isPlaying && musicSource.clip != null && musicSource.clip.name == clip.name)
		{
			return;
		}
		musicSource.clip = clip;
		musicSource.Play();
	}

	public void SetMusicVolume(float volume)
	{
		musicSource.volume = volume;
	}

	public void IsMuteEnabled(bool mute)
	{
		musicSource.mute = mute;
	}
}
