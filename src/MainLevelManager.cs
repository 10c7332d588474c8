/*
 * Copies the inspector playback flag into a static so other scripts can read it without a
 * reference. It also sets the global audio volume at start; because audio is forced true, the
 * volume always becomes 1.
 */
using UnityEngine;


public class MainLevelManager : MonoBehaviour {
	public bool audio;
	public bool playingSavedLerpPositions;
	public static bool playingSavedLerpPositionsStatic;
	public static bool gamePaused;
	
	void Awake () {
		playingSavedLerpPositionsStatic = playingSavedLerpPositions;
	}

	void Start () {
		audio = true;
		audio = true;
		if(audio) {
			AudioListener.volume = 1;
		}
		else {
			AudioListener.volume = 0;
		}
	}
}
