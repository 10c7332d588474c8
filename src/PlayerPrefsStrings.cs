/*
 * Central list of PlayerPrefs key names, so every script reads and writes the same keys. Fixed
 * keys are plain static strings. Per-car and per-track keys live in arrays that stay null until
 * SetStrings fills them and sets hasBeenSetUp. BestDallenexSubmittedTime builds a key from a track
 * number and a user number.
 */
using UnityEngine;

public static class PlayerPrefsStrings {
	
	//car customizing strings
	public static string CarSelected = "CarSelected";
	
	//coin and fuel strings
	public static string Coins = "Coins";
	public static string TempCoinsFromWinningLastRace = "TempCoinsFromWinningLastRace";
	public static string TempCoinsFromAirBonusLastRace = "TempCoinsFromAirBonusLastRace";
	public static string TempCoinsFromTimeBonusLastRace = "TempCoinsFromTimeBonusLastRace";
	public static string Fuel = "Fuel";
	
	public static string topSpeedOfCarAfterBeingMultipliedUp = "topSpeedOfCarAfterBeingMultipliedUp";	
	
	//dallenex data
	public static string hasEverSignedInToDallenex = "hasEverSignedInToDallenex";
	public static string numberOfTimesPlayedMultiplayerWithNoLogin = "numberOfTimesPlayedMultiplayerWithNoLogin";
	
	public static string expRecordedToLeaderboard = "expRecordedToLeaderboard";
	
	
	//Helpers that show popup alerts the first time
	public static string SeenHelper_FirstUpgrade = "SeenHelper_FirstUpgrade";
	public static string SeenHelper_FirstCar = "SeenHelper_FirstCar";
	public static string SeenHelper_FirstCarWithAirBrakes = "SeenHelper_FirstCarWithAirBrakes";
	public static string SeenHelper_LandOnBoostZones = "SeenHelper_LandOnBoostZones";
	public static string SeenHelper_PressBoost = "SeenHelper_PressBoost";
	public static string SeenHelper_PressBrakes = "SeenHelper_PressBrakes";
	
	/// <summary>
	/// Music.cs reads this with a default of 1, so a missing key counts as music on.
	/// </summary>
	public static string Music = "Music";
	public static string Sound = "Sound";
	
	public static string OpponentVolumeMultiplier = "OpponentVolumeMultiplier";
	
	public static string LastTimeAppWasClosed = "LastTimeAppWasClosed";
	public static string LastTimeFuelWasAdded = "LastTimeFuelWasAdded";
	
	public static string enableShadows = "enableShadows";
	/// <summary>
	/// FpsCounter sets this to 1 in its popup callback and only shows the popup while it is 0, so
	/// the advice is offered once.
	/// </summary>
	public static string AdvisedToTurnOffShadows = "AdvisedToTurnOffShadows";
	
	public static string OpenMultiplayerImmediate = "OpenMultiplayerImmediate";
	
	public static string HasSubmittedScoreForUser = "HasSubmittedScoreForUser";
	
	public static string WinsInARow = "WinsInARow";
	
	public static string LastPlayedTrack = "LastPlayedTrack";
	public static string JustUnlockedNewTrack = "JustUnlockedNewTrack";
	
	
	/// <summary>
	/// These arrays are null until SetStrings runs, and reading an element before then throws.
	/// </summary>
	public static string[] UnlockedCar;
	public static string[] EngineUpgradeOnCar;
	public static string[] BodyKitUpgradeOnCar;
	public static string[] BoostUpgradeOnCar;
	public static string[] BrakesUpgradeOnCar;
	
	public static string[] ColourOnCar;
	
	public static string[] UnlockedTrack;
	public static string[] AiLevelUnlockedOnTrack;
	public static string[] BestTimeOnTrack;	
	
	public static bool hasBeenSetUp;
	
	/*returns "BestSubmittedTime_" + trackNumber + "_" + userId;*/
	public static string BestDallenexSubmittedTime(int trackNumber, int userId){
		// Track 2 and user 15 give "BestSubmittedTime_2_15", so each user has a separate key for
		// each track.
		return "BestSubmittedTime_" + trackNumber + "_" + userId;
	}
	
	/// <summary>
	/// Must run before any array key is used; calling it again rebuilds identical arrays.
	/// </summary>
	public static void SetStrings() {
		
		// Index n yields "UnlockedCar" plus n, so car 3 maps to "UnlockedCar3", with nine slots
		// for car indices 0 to 8.
		UnlockedCar = new string[9];
		for(int index = 0; index < UnlockedCar.Length; index++){
			UnlockedCar[index] = "UnlockedCar"+index;
		}
		
		EngineUpgradeOnCar = new string[9];
		for(int index = 0; index < EngineUpgradeOnCar.Length; index++){
			EngineUpgradeOnCar[index] = "EngineUpgradeOnCar"+index;
		}
		
		BodyKitUpgradeOnCar = new string[9];
		for(int index = 0; index < BodyKitUpgradeOnCar.Length; index++){
			BodyKitUpgradeOnCar[index] = "BodyKitUpgradeOnCar"+index;			
		}
		
		BoostUpgradeOnCar = new string[9];
		for(int index = 0; index < BoostUpgradeOnCar.Length; index++){
			BoostUpgradeOnCar[index] = "BoostUpgradeOnCar"+index;
		}
		
		BrakesUpgradeOnCar = new string[9];
		for(int index = 0; index < BrakesUpgradeOnCar.Length; index++){
			BrakesUpgradeOnCar[index] = "BrakesUpgradeOnCar"+index;
		}
		
		ColourOnCar = new string[9];
		for(int index = 0; index < ColourOnCar.Length; index++){
			ColourOnCar[index] = "ColourOnCar"+index;
		}
		
		// Track keys use eight slots, indices 0 to 7, unlike the nine car slots.
		UnlockedTrack = new string[8];
		for(int index = 0; index < UnlockedTrack.Length; index++){
			UnlockedTrack[index] = "UnlockedTrack"+index;
		}
		
		AiLevelUnlockedOnTrack = new string[8];
		for(int index = 0; index < AiLevelUnlockedOnTrack.Length; index++){
			AiLevelUnlockedOnTrack[index] = "AiLevelUnlockedOnTrack"+index;
		}
		
		BestTimeOnTrack = new string[8];
		for(int index = 0; index < BestTimeOnTrack.Length; index++){
			BestTimeOnTrack[index] = "BestTimeOnTrack"+index;
		}
		// Set last, so it is true only after every array has been filled.
		hasBeenSetUp = true;
	}	
}
