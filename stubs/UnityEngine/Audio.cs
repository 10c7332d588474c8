// Stand-in of the Unity engine API (AudioSource, AudioClip, AudioListener) for running the game
// without Unity. Plain holders of their values: nothing is heard. A source is playing from Play
// until Stop; clips are blank placeholders of length 0 unless given one.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; internal set; }
		AudioClip() { }
	}

	public class AudioSource : Behaviour
	{
		bool playing;
		public AudioClip clip;
		public float volume = 1f, time;
		public bool loop;

		public bool isPlaying { get { return playing; } }
		public void Play() { playing = true; }
		public void Stop() { playing = false; time = 0f; }
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
	}
}
