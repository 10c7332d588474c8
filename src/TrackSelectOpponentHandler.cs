/*
 * Starts a race from the track select screen against either a stored AI ghost or a random online
 * ghost. Both routes end in JumpCarExtension. AI records are parsed here and decoded with
 * usingDallenex false, while online ghosts go through LoadRandomGhost.
 */
using UnityEngine;

public class TrackSelectOpponentHandler : MonoBehaviour
{
	public bool testAllowAllAi; //use this to set all ai unlocked
	
	public AllJsonAiRecords allJsonAiRecords;
	
	private TrackSelectWindow trackSelectWindow;
	public TrackSelectButtonListener trackSelectButtonListener;
	
	private JSONWrapper jsonWrapper;

	private void Start()
	{
		trackSelectWindow = TrackSelectWindow.instance;
		
		allJsonAiRecords.SetGhostRecordsArray();
	}
	
	public void LoadAiGhost(int _aiNumber)
	{
		print("Only play if ai unlocked (" + PlayerPrefs.GetInt(PlayerPrefsStrings.AiLevelUnlockedOnTrack[trackSelectWindow.trackNumber], -1) + ") == (" + _aiNumber + ")");

		JumpCarExtension.instance.ghostDataOpp = null;
		// The AI must be exactly the level unlocked on this track, not a lower one, unless
		// testAllowAllAi is set. With no stored level, the -1 default matches no AI numbered 0 or
		// above.
		if ((PlayerPrefs.GetInt(PlayerPrefsStrings.AiLevelUnlockedOnTrack[trackSelectWindow.trackNumber], -1) == _aiNumber) || testAllowAllAi) {
			
			trackSelectButtonListener.DisableButtonsInCaseOfMultiplePresses();
			
			StaticGlobalManager.aiOpponentBeingChallenged = _aiNumber;
			
			// Records are laid out three per track, so track 2 with AI 1 reads index 7.
			int indexToAccess = _aiNumber + trackSelectWindow.trackNumber*3; //3 is for 3 ai per track
			
			if ( (trackSelectWindow.trackNumber >= 0) && (trackSelectWindow.trackNumber <= 5) ) { //change this if you ever change the number of tracks!
				SendAiJsonToJumpCarExtensionString( allJsonAiRecords.ghostRecordsActuallyUsing[indexToAccess] );
			} else {
				Debug.LogError("Track number out of range");
			}
		}
		
		else {
		}
	}
	
	
	public void SendAiJsonToJumpCarExtensionString(string jsonString)
	{
		jsonWrapper = new JSONWrapper (jsonString);
		JumpCarExtension.instance.DecodeJsonFromAiOrDallenex(jsonWrapper, false);
	}
	
	public static void LoadRandomDallenexGhost() //use this for loading a random dallenex ghost for the selected track
	{
		Debug.Log("About to load random dallenex ghost");
		TrackSelectGuiManager.ShowBlackLoadingDallenexOpponentScreen(true);
		// The track's enum is taken by indexing trackTypeList with the selected track number.
		JumpCarExtension.instance.LoadRandomGhost(TrackReferences.trackTypeList[TrackSelectWindow.instance.trackNumber].trackEnum);
	}
}
