using System.Collections;
using UnityEngine;

/// <summary>
/// Plays the sounds and the music: one channel (AudioSource) a clip, on one object that lasts through scene loads
/// A channel is found by its clip, or by the clip's name ("music_menu", "Vehicle_Engine_Loop", ...)
/// </summary>
public class Sfx : MonoBehaviour
{
	private static Sfx instance;
	private static float volumeDefault = 1f;

	public static void Init()
	{
		if (instance) return;

		GameObject go = new GameObject("Sfx");
		DontDestroyOnLoad(go);
		instance = go.AddComponent<Sfx>();
	}

	/// <summary>
	/// volume of the sounds played from now on
	/// </summary>
	public static void DefaultVolume(float volume)
	{
		volumeDefault = volume;
	}

	/// <summary>
	/// plays the clip once; an unset clip plays nothing
	/// </summary>
	public static void Play(AudioClip clip)
	{
		if (clip == null) return;

		AudioSource source = GetChannel(clip);
		source.loop = false;
		source.volume = volumeDefault;
		source.Play();
	}

	/// <summary>
	/// plays the clip over and over at the volume of its channel
	/// </summary>
	public static void PlayLoop(AudioClip clip)
	{
		AudioSource source = GetChannel(clip);
		source.loop = true;
		source.Play();
	}

	public static void Stop(AudioClip clip)
	{
		GetChannel(clip).Stop();
	}

	public static void Stop(string clipName)
	{
		AudioSource source = FindChannel(clipName);
		if (source != null) source.Stop();
	}

	public static void Volume(AudioClip clip, float volume)
	{
		GetChannel(clip).volume = volume;
	}

	public static void Volume(string clipName, float volume)
	{
		AudioSource source = FindChannel(clipName);
		if (source != null) source.volume = volume;
	}

	/// <summary>
	/// fades the channel to the volume in so many seconds of real time
	/// </summary>
	public static void Volume(AudioClip clip, float volume, float seconds)
	{
		instance.StartCoroutine(instance.IFade(GetChannel(clip), volume, seconds));
	}

	public static void Pitch(AudioClip clip, float pitch)
	{
		GetChannel(clip).pitch = pitch;
	}

	static AudioSource GetChannel(AudioClip clip)
	{
		foreach (AudioSource source in instance.GetComponents<AudioSource>())
		{
			if (source.clip == clip) return source;
		}

		AudioSource channel = instance.gameObject.AddComponent<AudioSource>();
		channel.clip = clip;
		channel.volume = volumeDefault;
		return channel;
	}

	static AudioSource FindChannel(string clipName)
	{
		foreach (AudioSource source in instance.GetComponents<AudioSource>())
		{
			if (source.clip != null && source.clip.name == clipName) return source;
		}
		return null;
	}

	IEnumerator IFade(AudioSource source, float volume, float seconds)
	{
		float volumeStart = source.volume;
		float volumeSet = volumeStart;
		float tStart = Time.realtimeSinceStartup;
		float p = 0f;

		while (p < 1f)
		{
			yield return null;

			// a volume set meanwhile ends the fade
			if (source.volume != volumeSet) yield break;

			p = Mathf.Min((Time.realtimeSinceStartup - tStart) / seconds, 1f);
			volumeSet = Mathf.Lerp(volumeStart, volume, p);
			source.volume = volumeSet;
		}
	}
}
