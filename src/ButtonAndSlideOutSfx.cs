/*
 * Plays the button-press clip through one static AudioSource captured in Start, so PlaySound stays
 * silent until an instance has started and sound is on.
 */
using UnityEngine;

public class ButtonAndSlideOutSfx : MonoBehaviour {
	
	public enum SoundType {
		BUTTON_PRESS,SLIDE_OUT
	}
	
	private static AudioSource staticAudioSource;
	
	public static AudioClip btnSoundStatic;
	public static AudioClip slideOutSoundStatic;
	
	
	void Start () {
		staticAudioSource = GetComponent<AudioSource>();
	}
	
	public static void PlaySound(SoundType soundType){
		if(StaticGlobalManager.soundOn){
			if( soundType == SoundType.BUTTON_PRESS ){
				// Presses are skipped while the source is still playing, so rapid taps don't
				// stack.
				if(staticAudioSource != null && !staticAudioSource.isPlaying){					staticAudioSource.PlayOneShot(btnSoundStatic,.3f);				}
			}
		}
	}
}
