// Stand-in of the Unity engine API (AudioSource, AudioClip, AudioListener) for running the game
// without Unity. Plain holders of their values: nothing is heard. A source is playing from Play
// until Stop or Pause; clips are blank placeholders of length 0 unless given one.
namespace UnityEngine
{
	public enum AudioRolloffMode { Logarithmic, Linear, Custom }

	public class AudioClip : Object
	{
		public float length { get; internal set; }
		public int samples { get; internal set; }
		public int channels { get; internal set; }
		public int frequency { get; internal set; }
		public bool isReadyToPlay { get { return true; } }
		AudioClip() { channels = 1; frequency = 44100; }
	}

	public class AudioSource : Behaviour
	{
		bool playing;
		public AudioClip clip;
		public float volume = 1f, pitch = 1f, time, minDistance = 1f, maxDistance = 500f, panLevel = 1f, dopplerLevel = 1f;
		public bool loop, mute, playOnAwake = true, ignoreListenerVolume, bypassEffects;
		public int priority = 128;
		public AudioRolloffMode rolloffMode;

		public bool isPlaying { get { return playing; } }
		public void Play() { playing = true; }
		public void Play(ulong delay) { playing = true; }
		public void PlayDelayed(float delay) { playing = true; }
		public void Stop() { playing = false; time = 0f; }
		public void Pause() { playing = false; }
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
		public static bool pause;
	}
}
