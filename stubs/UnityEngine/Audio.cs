// Stands in for AudioClip and AudioSource: they keep what is set and play nothing; a source plays from Play until Stop or its clip's end.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		// seconds; 0 when unknown (then a source plays until stopped)
		public float length { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.length = (float)lengthSamples / frequency;
			return clip;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		bool playing;
		float started;

		public bool isPlaying
		{
			get { return playing && (loop || clip == null || clip.length <= 0f || Time.realtimeSinceStartup - started < clip.length); }
		}

		public void Play()
		{
			playing = true;
			started = Time.realtimeSinceStartup;
		}

		public void Stop() { playing = false; }
	}
}
