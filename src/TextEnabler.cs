using UnityEngine;

public class TextEnabler : MonoBehaviour {

	// attach this script to your text component to hide it if theres no reason for it to be shown
	// currently turns off the text after beating first AI on first track
	
	void Start ()
	{
		if (PlayerPrefsStrings.hasBeenSetUp && PlayerPrefs.GetInt (PlayerPrefsStrings.AiLevelUnlockedOnTrack [0], 0) > 0)
		{
			renderer.enabled = false;
		}
	}
}
