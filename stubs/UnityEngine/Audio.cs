// Stands in for AudioClip and AudioSource: they keep what is set and play nothing.
namespace UnityEngine
{
	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;

		// nothing is heard
		public void Play() { }

		public void Stop() { }
	}
}
