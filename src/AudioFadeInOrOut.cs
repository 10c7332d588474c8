/*
 * Fades an AudioSource's volume linearly between silent and full over a given time and stops the
 * source after a fade out. It is a static coroutine, so callers must start it themselves.
 */
using UnityEngine;
using System.Collections;

public class AudioFadeInOrOut : MonoBehaviour {
	public enum FadeType { IN, OUT };
	
	float fadeTime = 1;

	public static IEnumerator FadeAudio(AudioSource audioSource,
                                                float timeToFadeOver,
                                                FadeType fadeType)
    {
		// Progress i grows by deltaTime divided by the duration, so a 2-second fade adds 0.5 per
		// second. Lerp clamps the final overshooting step to the end value. A zero duration makes
		// step infinite, so the first frame jumps straight to the end.
		float start = fadeType == FadeType.IN ? 0.0f : 1.0f;
		float end = fadeType == FadeType.IN ? 1.0f : 0.0f;
		float i = 0.0f;
		float step = 1.0f/timeToFadeOver;
		while (i <= 1.0f) {
			i += step * Time.deltaTime;
			audioSource.volume = Mathf.Lerp(start, end, i);
			yield return null;
		}
		if(fadeType == FadeType.OUT) {
			audioSource.Stop ();
		}
		Debug.LogError ("Finished fading audio");
	}
}
