using UnityEngine;
using System.Security.Cryptography;

using System.Linq;
using ZenroRa;

public class DallenexSaveEverything
{
	#region Variables

	private static DallenexSaveEverything _instance;
	public static DallenexSaveEverything instance {
		get {
			if (_instance == null) {
				_instance = new DallenexSaveEverything();
			}
			return _instance;
		}
	}

	public SaveAiGhostToTextAsset saveAiGhostToTextAsset;

	//The track number will be used to identify the ghost
	private string trackNumber = string.Empty;
	//The rest are all fields with positions

	//Car details
	private string carDetailsString = string.Empty;
	
	//Car position and rotations, we don't care about the velocity of the race that has just been completed.
	private string posAndRotString = string.Empty;

	//Player button inputs
	private string buttonInputString = string.Empty;

	//Check if they finished the race
	private string timeFinishedRace = string.Empty;

	//Check if their body kit colour was changed from the default
	private string colour = string.Empty;
	private bool buttonInputRecorded = false;

	private string gotToFinishLineBool01 = string.Empty;
	#endregion

	private DallenexSaveEverything()
	{
	}


	#region Public functions

	public void NullifyValues()
	{
		trackNumber = string.Empty;
		carDetailsString = string.Empty;
		posAndRotString = string.Empty;
		buttonInputString = string.Empty;
		timeFinishedRace = string.Empty;
		colour = string.Empty;
		gotToFinishLineBool01 = string.Empty;
		buttonInputRecorded = false;
	}

	public void RecordTrackNumber(string _trackNumber)
	{
		trackNumber = _trackNumber;
		CheckIfEverythingIsReadyToRecord();
	}

	public void RecordFinishTime(string _timeFinishedRace)
	{
		timeFinishedRace = _timeFinishedRace;
		CheckIfEverythingIsReadyToRecord();
	}

	public void RecordColour(string _colour)
	{
		colour = _colour;
		CheckIfEverythingIsReadyToRecord();
	}

	public void RecordButtonInput(string _buttonInput)
	{
		buttonInputString = _buttonInput;
		buttonInputRecorded = true;
		CheckIfEverythingIsReadyToRecord();
	}

	//Position and rotation of the car
	public void RecordPosAndRot(string _posAndRotString)
	{
		posAndRotString = _posAndRotString;
		CheckIfEverythingIsReadyToRecord();
	}

	//Car details - will get the current car they are in at the moment. Could be updated during the race
	public void RecordCarDetails(string _carDetails)
	{
		carDetailsString = _carDetails;
		CheckIfEverythingIsReadyToRecord();
	}

	public void RecordWhetherTheyCompletedTrack (bool completed)
	{
		if (completed) {
			gotToFinishLineBool01 = "1";
		} else {
			gotToFinishLineBool01 = "0";
		}
	}

	#endregion


	#region Private functions

	private void CheckIfEverythingIsReadyToRecord()
	{
		if (buttonInputRecorded && trackNumber.Length > 0 && timeFinishedRace.Length > 0 && 
			posAndRotString.Length > 0 && carDetailsString.Length > 0 && colour.Length > 0 && gotToFinishLineBool01.Length > 0) {
			RecordEntireGhost();
		} else {
			//Do nothing, something has not been recorded yet
		}
	}

	void DebugLengths()
	{
		Debug.Log("trackNumber-"+ trackNumber.Length);
		Debug.Log("carDetailsString-" + carDetailsString.Length);
		Debug.Log("posAndRotString-" + posAndRotString.Length);
		Debug.Log("timeFinishedRace-" + timeFinishedRace.Length);
		Debug.Log("buttonInputString-" + buttonInputString.Length);
		Debug.Log("colour-" + colour.Length);
		Debug.Log("gotToFinishLineBool01-" + gotToFinishLineBool01.Length);
	}

	private void RecordEntireGhost()
	{
		string stringToRecord = 
			"{" +
				"\"trackNumber\":\"" + trackNumber + "\"," +
				"\"gotToFinishLineBool01\":\"" + gotToFinishLineBool01 + "\"," +
				"\"timeFinishedRace\":\"" + timeFinishedRace + "\"," +
				"\"carDetails\":\"" + carDetailsString + "\"," +
				"\"colour\":\"" + colour + "\"," +
				"\"buttonInput\":\"" + buttonInputString + "\"," +
				"\"posAndRots\":\"" + posAndRotString + "\"" +
			"}";

		//To be passed to dallenex, and uploaded into the database
		int topSpeedCar = (int)StaticCarStats.instance.topSpeedAfterTakingUpgradesIntoAccount(StaticCarStats.instance.carSelectedPP(), PlayerPrefs.GetInt(PlayerPrefsStrings.EngineUpgradeOnCar[StaticCarStats.instance.carSelectedPP()]), PlayerPrefs.GetInt(PlayerPrefsStrings.BodyKitUpgradeOnCar[StaticCarStats.instance.carSelectedPP()]));
		//Get the track name
		string trackName = TrackReferences.trackTypeList.Find(obj => obj.trackEnum == TrackReferences.trackTypeList[StaticGlobalManager.trackNumber].trackEnum).TrackKey();
		//Logs
		Debug.LogWarning("stringToRecord = " + stringToRecord);


		if (DallenexClientAPI.instance != null) {
			if (DallenexClientAPI.instance.isLoggedIn) {
				DallenexClientAPI.instance.HandleRequest<SaveGhostRequest, SaveGhostRequestResult>(
					new SaveGhostRequest(stringToRecord, topSpeedCar, trackName),
					delegate(SaveGhostRequest request, SaveGhostRequestResult result, RequestState state) {
					}
				);

				//Debug
				Debug.Log("Recorded everything on track " + StaticGlobalManager.trackNumber);
			} else {
				Debug.LogWarning("Not logged in, so not recording anything");
			}
		}
	}

	#endregion
}
