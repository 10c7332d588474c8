using UnityEngine;
using System.Collections;

public class OpenMultiplayerInstant : MonoBehaviour {

	// multiplayer opens immediately (after a slight delay) when requested through player prefs
	
	public TrackSelectButtonHandler trackSelectButtonHandler;

	private void Start () 
	{
		if (PlayerPrefs.GetInt(PlayerPrefsStrings.OpenMultiplayerImmediate, 0) == 1)
		{
			StartCoroutine ("YieldThenOpenMp");	
		}
	}

	private IEnumerator YieldThenOpenMp ()
	{
		yield return null;
		yield return null;
		PlayerPrefs.SetInt (PlayerPrefsStrings.OpenMultiplayerImmediate, 0);
		trackSelectButtonHandler.PressedMultiplayerBtn ();
	}
}
