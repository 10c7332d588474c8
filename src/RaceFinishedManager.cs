/*
 * Turns a finished race into results and rewards. On Timer's raceFinished event it saves best
 * times and decides the winner. It then pays coins and updates progress for an AI race, or reports
 * the ghost result for an online race. Finishing also adds air-time and time bonuses and stores
 * the bonus amounts in temporary PlayerPrefs for the results screen. Last, it triggers alerts and
 * logs a tracking event. StaticGlobalManager supplies the track, the AI opponent index and the
 * opponent's time, so these must be set before the race ends.
 */
using UnityEngine;

public class RaceFinishedManager : MonoBehaviour {
	public bool userWonRace;
	public bool gotToFinishLine;
	public bool personalBestAchieved;
	
	/// <summary>
	/// Per-track time-bonus ceilings in milliseconds for tracks 0 to 5, read below as ints.
	/// </summary>
	public DefaultInt timeBonusMaxTime1 = new DefaultInt(){name = "timeBonusMaxTime1", defaultedValue = 60000};
	public DefaultInt timeBonusMaxTime2 = new DefaultInt(){name = "timeBonusMaxTime2", defaultedValue = 45000};
	public DefaultInt timeBonusMaxTime3 = new DefaultInt(){name = "timeBonusMaxTime3", defaultedValue = 55000};
	public DefaultInt timeBonusMaxTime4 = new DefaultInt(){name = "timeBonusMaxTime4", defaultedValue = 60000};
	public DefaultInt timeBonusMaxTime5 = new DefaultInt(){name = "timeBonusMaxTime5", defaultedValue = 50000};
	public DefaultInt timeBonusMaxTime6 = new DefaultInt(){name = "timeBonusMaxTime6", defaultedValue = 50000};

	public DefaultFloat coinBonusPerMillisecond = new DefaultFloat(){name = "coinBonusPerMillisecond", defaultedValue = 0.01f};
	
	/// <summary>
	/// Timer.instance must already exist when this enables, because the handler is attached to its
	/// event here.
	/// </summary>
	void OnEnable () {
		Timer.instance.raceFinished += CalculateRewards;
	}
	
	void OnDisable () {
		Timer.instance.raceFinished -= CalculateRewards;
	}

	void CalculateRewards (float timeRaceFinished, bool _gotToFinishLine) {
		gotToFinishLine = _gotToFinishLine;
		if(gotToFinishLine) {
			SaveBestTime (timeRaceFinished);
			SaveBestTime24HourDatabase(timeRaceFinished);
		}
		
		// The opponent's finish is stored as 1 for yes.
		bool opponentGotToFinishLine = (OpponentGhostData.instance.gotToFinishLineBool01 == 1);
		// Not finishing always loses. Otherwise the player wins when the opponent's time is equal
		// or slower (opponent 42.1 against 41.9 wins), or when the opponent never finished.
		if(!gotToFinishLine){
			userWonRace = false;
		}
		else if (StaticGlobalManager.opponentTimeFinishedRace >= Timer.instance.timeRaceFinished) {
			userWonRace = true;
		}
		else if (!opponentGotToFinishLine) {
			userWonRace = true;
		}
		else {
			userWonRace = false;
		}
		
		Debug.Log ("gotToFinishLine = "+gotToFinishLine+" StaticGlobalManager.opponentTimeFinishedRace = "+
			StaticGlobalManager.opponentTimeFinishedRace+" Timer.instance.timeRaceFinished = "+
			Timer.instance.timeRaceFinished+" oppGotToFinish = "+opponentGotToFinishLine+" userWonRace = "+userWonRace);
		
		// A non-negative AI index means an AI race; the default of -1 means an online race.
		if(StaticGlobalManager.aiOpponentBeingChallenged >= 0) {
			//playing ai
			if(userWonRace) {
				AlertsJH.instance.StartCoroutine("TryTriggerAlertIenum", "UserWonAgainstAI");

				// When the final AI (index 2) is beaten while the stored AI level on this track is 2,
				// the next track is unlocked, its AI level is set to 0 and JustUnlockedNewTrack is
				// flagged. The track index plus one must exist in both arrays.
				int aiLevelUnlockedOnPreviousTrack = PlayerPrefs.GetInt(PlayerPrefsStrings.AiLevelUnlockedOnTrack[StaticGlobalManager.trackNumber]);
				if(aiLevelUnlockedOnPreviousTrack == 2 && StaticGlobalManager.aiOpponentBeingChallenged == 2) { //beat final ai
					PlayerPrefs.SetInt(PlayerPrefsStrings.UnlockedTrack[StaticGlobalManager.trackNumber+1], 1);
					PlayerPrefs.SetInt(PlayerPrefsStrings.AiLevelUnlockedOnTrack[StaticGlobalManager.trackNumber+1], 0);
					PlayerPrefs.SetInt(PlayerPrefsStrings.JustUnlockedNewTrack, 1);
				}
				
				// Stores the beaten opponent's index plus one, so beating opponent 1 sets the
				// level to 2; a level already higher is kept.
				PlayerPrefs.SetInt(PlayerPrefsStrings.AiLevelUnlockedOnTrack[StaticGlobalManager.trackNumber], Mathf.Max(aiLevelUnlockedOnPreviousTrack, StaticGlobalManager.aiOpponentBeingChallenged+1));
				Debug.Log ("Previous ai character unlocked = "+ aiLevelUnlockedOnPreviousTrack+"     New ai character unlocked = "+
					PlayerPrefs.GetInt(PlayerPrefsStrings.AiLevelUnlockedOnTrack[StaticGlobalManager.trackNumber]));
				// The rewards array is refreshed before it is indexed by track and opponent.
				RewardsForBeatingOpponents.instance.SetRewardsArray ();
				int coinsToReward = RewardsForBeatingOpponents.instance.aiRewardsArray[StaticGlobalManager.trackNumber, StaticGlobalManager.aiOpponentBeingChallenged];
				RewardCoinsFromWinning(coinsToReward);
				// Tapjoy actions fire only when enabled, for three milestones: track 0 opponents 0
				// and 2, and track 1 opponent 2.
				if(GameSettings.instance.definition.tapJoyEnabled) {
					if(StaticGlobalManager.trackNumber == 0 && StaticGlobalManager.aiOpponentBeingChallenged == 0) { //beaten first opponent, track 1
						Debug.Log ("Tapjoy - Beaten first opponent");
						TapjoyPlugin.ActionComplete("TAPJOY_ACTION_ID_FIRST_OPPONENT");
					}
					if(StaticGlobalManager.trackNumber == 0 && StaticGlobalManager.aiOpponentBeingChallenged == 2) {
						Debug.Log ("Tapjoy - Beaten third opponent");
						TapjoyPlugin.ActionComplete("TAPJOY_ACTION_ID_THIRD_OPPONENT");
					}
					if(StaticGlobalManager.trackNumber == 1 && StaticGlobalManager.aiOpponentBeingChallenged == 2) {
						Debug.Log ("Tapjoy - Beaten sixth opponent");
						TapjoyPlugin.ActionComplete("TAPJOY_ACTION_ID_SIXTH_OPPONENT");
					}
				}
			}
			else {
				AlertsJH.instance.StartCoroutine("TryTriggerAlertIenum", "UserLostAgainstAI");
			}
		}
		else {
			bool loggedIn = ZenroRa.DallenexClientAPI.instance.isLoggedIn;
			int numberOfTimesPlayedMultiplayerWithNoLogin = PlayerPrefs.GetInt(PlayerPrefsStrings.numberOfTimesPlayedMultiplayerWithNoLogin, 0);			
			
			// The win streak is updated before any reward, for wins and losses alike.
			SetAmountOfWinsInARow(userWonRace);				
			
			if(userWonRace) {
				AlertsJH.instance.StartCoroutine("TryTriggerAlertIenum", "UserWonAgainstDallenex");
				RewardsForBeatingOpponents.instance.SetRewardsArray ();
				int coinsToReward = RewardsForBeatingOpponents.instance.dallenexRewardsArray[StaticGlobalManager.trackNumber];
				// Players who are not logged in get half, by integer division: 151 becomes 75.
				if(!loggedIn) {
					coinsToReward = coinsToReward / 2;
				}
				RewardCoinsFromWinning(coinsToReward);
			}
			else {
				AlertsJH.instance.StartCoroutine("TryTriggerAlertIenum", "UserLostAgainstDallenex");
			}

			// The online ghost result goes to JumpCarExtension with the win flag.
			ZenroRa.Ghost ghost = JumpCarExtension.instance.ghostDataOpp.ghost;
			JumpCarExtension.instance.GhostComplete (ghost, userWonRace);
		}
		
		///////////////////////
		//COINS FROM BONUSES //
		///////////////////////
		int coinsFromAirTimeBonus = 0;
		// Both bonuses stay 0 when the player did not finish, and these zeros are still stored
		// below.
		int coinsFromTimeBonus = 0;
		if(gotToFinishLine) {
			coinsFromAirTimeBonus = (int)AirTimeCalculator.instance.pointsForAir;
			RewardCoinsFromBonuses(coinsFromAirTimeBonus);
			
			// Track indexes outside 0 to 5 leave the ceiling at 0, so the time bonus clamps to 0.
			int timeBonusMaxTime = 0;
			if(StaticGlobalManager.trackNumber == 0) {
				timeBonusMaxTime = timeBonusMaxTime1;
			}							
			if(StaticGlobalManager.trackNumber == 1) {
				timeBonusMaxTime = timeBonusMaxTime2;
			}							
			if(StaticGlobalManager.trackNumber == 2) {
				timeBonusMaxTime = timeBonusMaxTime3;
			}							
			if(StaticGlobalManager.trackNumber == 3) {
				timeBonusMaxTime = timeBonusMaxTime4;
			}							
			if(StaticGlobalManager.trackNumber == 4) {
				timeBonusMaxTime = timeBonusMaxTime5;
			}							
			if(StaticGlobalManager.trackNumber == 5) {
				timeBonusMaxTime = timeBonusMaxTime6;
			}
			
			// Milliseconds under the ceiling times the rate: 60000 ms ceiling and a 50 s race
			// leave 10000 ms, which gives 100 coins at 0.01. Slower races go negative and are
			// clamped to 0.
			coinsFromTimeBonus = (int)((timeBonusMaxTime - (timeRaceFinished*1000)) * RewardsForBeatingOpponents.instance.coinTimeBonusPerMillisecond);
			coinsFromTimeBonus = Mathf.Max(0, coinsFromTimeBonus);
			////reward time bonus coins
			RewardCoinsFromBonuses(coinsFromTimeBonus);
		}
		coinsFromTimeBonus = Mathf.Max(0, coinsFromTimeBonus);
		
		// Breakdown of the last race, read by later screens after the GameOver alert below.
		PlayerPrefs.SetInt (PlayerPrefsStrings.TempCoinsFromAirBonusLastRace, coinsFromAirTimeBonus);
		PlayerPrefs.SetInt (PlayerPrefsStrings.TempCoinsFromTimeBonusLastRace, coinsFromTimeBonus);
		
		
		AlertsJH.instance.StartCoroutine("TryTriggerAlertIenum", "GameOver");

		////Tracking
		string win = "";
		if(userWonRace) {
			win = "Won";
		}
		else {
			win = "Lost";
		}
		////Tracking
		int raceTimeMilliseconds = (int)(timeRaceFinished*1000);		
		Debug.Log ("raceTimeMilliseconds = "+raceTimeMilliseconds);
		if(StaticGlobalManager.aiOpponentBeingChallenged >= 0) {
			// Packs the track and opponent into one number, three opponents per track: track 1
			// opponent 2 logs 5.
			int trackAndOpponentToLog = TrackSelectGuiManager.trackNumberStatic * 3 + StaticGlobalManager.aiOpponentBeingChallenged;
			Tracking.TrackThisWithTwoStringsAndInt ("GameOverSp",win,trackAndOpponentToLog.ToString(),raceTimeMilliseconds);
		}
		else {
			Tracking.TrackThisWithTwoStringsAndInt ("GameOverMp",win,JumpCarExtension.instance.opponentsUsername,raceTimeMilliseconds);
		}
	}
		
	/// <summary>
	/// Records the win payout for display as well as adding it to the balance.
	/// </summary>
	void RewardCoinsFromWinning(int coinsToReward) {
		PlayerPrefs.SetInt (PlayerPrefsStrings.TempCoinsFromWinningLastRace, coinsToReward);
		CoinsManager.instance.AddExpendables(coinsToReward);
	}
	
	void RewardCoinsFromBonuses(int coinsToReward) {
		Debug.LogWarning ("RewardCoinsFromBonuses = "+coinsToReward);
		CoinsManager.instance.AddExpendables(coinsToReward);
	}
	
	/// <summary>
	/// Static entry point, so the coins can be paid without a manager instance.
	/// </summary>
	public static void RewardExtraCoinsAfterDallenexSignup(int coinsToReward) {
		CoinsManager.instance.AddExpendables(coinsToReward);
	}

	/// <summary>
	/// A missing best time defaults to float.MaxValue, so the first finish is always a best. An
	/// equal time does not count.
	/// </summary>
	void SaveBestTime (float timeRaceFinished) {
		float currentBestTimeOnTrack = PlayerPrefs.GetFloat(PlayerPrefsStrings.BestTimeOnTrack[StaticGlobalManager.trackNumber], float.MaxValue);
		if(currentBestTimeOnTrack > timeRaceFinished) {
			PlayerPrefs.SetFloat(PlayerPrefsStrings.BestTimeOnTrack[StaticGlobalManager.trackNumber], timeRaceFinished);
			personalBestAchieved = true;
		}
		else {
			personalBestAchieved = false;
		}
	}

	/// <summary>
	/// Submits only times under the threshold and only when logged in. The leaderboard key joins
	/// the track key and car name, and times and speeds are formatted to three decimals.
	/// </summary>
	void SaveBestTime24HourDatabase (float timeRaceFinished) {
		if (timeRaceFinished < StaticGlobalManager.timeNeededToSubmit24HourScore) {
			if(ZenroRa.DallenexClientAPI.instance.isLoggedIn) {
				int carSelected = StaticCarStats.instance.carSelectedPP();
		   		string username = ZenroRa.DallenexClientAPI.instance.userManager.localUser.username;
		   		string trackName = StaticGlobalManager.TrackKeyForTrack(StaticGlobalManager.trackNumber)+"-"+StartingCarValues.instance.definitions[carSelected].nameOfCar;
		   		string timeTaken = timeRaceFinished.ToString("0.000");
		   		float topSpeed = StaticCarStats.instance.topSpeedAfterTakingUpgradesIntoAccount(carSelected,
																PlayerPrefs.GetInt(PlayerPrefsStrings.EngineUpgradeOnCar[carSelected]), 
																PlayerPrefs.GetInt(PlayerPrefsStrings.BodyKitUpgradeOnCar[carSelected]));
				string topSpeedString = topSpeed.ToString("0.000");
				
				
				Debug.Log (TrackReferences.trackTypeList[StaticGlobalManager.trackNumber].trackEnum);
				TrackReferences.TrackEnum trackEnum = TrackReferences.trackTypeList[StaticGlobalManager.trackNumber].trackEnum;
		   		Top24HourTimesManager.RetrieveTopTimesDataItem(trackEnum, username,
						trackName, timeTaken, topSpeedString);
			}	
			else {
				Debug.Log("Not submitting 24 hour best time because user is not logged into dallenex");
			}
		}
	}
	
	/// <summary>
	/// A win with car 0 neither adds to the streak nor resets it, while a loss resets it to 0.
	/// </summary>
	void SetAmountOfWinsInARow (bool userWonRace) {
		int amountOfWinsInARow;
		if(userWonRace) {
			int valueToIncrementBy;
			if(StaticCarStats.instance.carSelectedPP() == 0) {
				valueToIncrementBy = 0;
			}
			else {
				valueToIncrementBy = 1;
			}
			amountOfWinsInARow =  PlayerPrefs.GetInt(PlayerPrefsStrings.WinsInARow,0) + valueToIncrementBy;
		}
		else {
			amountOfWinsInARow = 0;
		}
		PlayerPrefs.SetInt(PlayerPrefsStrings.WinsInARow,amountOfWinsInARow);
	}
}
