/*
 * Supplies the game's hooks for the DallenexExtension base and drives online opponent races.
 * LoadRandomGhost asks the server for ghosts rated in a window around the player's car, widening
 * it on empty results, then fetches the chosen ghost's data. OnGhostLoaded and the AI path both
 * end in DecodeJsonFromAiOrDallenex, which hands the replay fields to OpponentGhostData. After a
 * race, GhostComplete adds experience on a win and then submits it to the leaderboard. The
 * challengeIsBeingLoaded flag blocks a second search until OnGhostLoaded or a failure path clears
 * it.
 */
using UnityEngine;
using System.Collections;
using ZenroRa;
using System;
using System.Collections.Generic;

public class JumpCarExtension : DallenexExtension {
	private static JumpCarExtension _instance;
	
	public int savedCoinBonus;
	public int savedExpGain;

	/// <summary>
	/// Set while a random ghost search is in flight. It is cleared by OnGhostLoaded, before each
	/// retry on an empty result, and when the window grows past 1.
	/// </summary>
	private bool challengeIsBeingLoaded = false;
	public bool userWonRace = false;
	
	public delegate void NewGhostLoadedEvent();
	public event NewGhostLoadedEvent newGhostLoadedEvent;
	
	public string opponentsUsername = "none";
	public int opponentsRank = -1;
	/// <summary>
	/// Copy of the opponent's rank that GetExpGain returns as the win reward.
	/// </summary>
	public int opponentsRankSaved = -1;
	
	public ZenroRa.GhostData ghostDataOpp;

	/// <summary>
	/// Both are read as floats below: MPOffset shifts the requested rating window, and MPRange is
	/// the starting width and also the step added on each retry.
	/// </summary>
	public DefaultFloat MPOffset = new DefaultFloat() {name="MPOffset"};
	public DefaultFloat MPRange = new DefaultFloat() {name="MPRange", defaultedValue=0.05f};
	public readonly GhostHistory ghostHistoryWorld = new GhostHistory("world");
	
	/// <summary>
	/// Replay fields filled from ghost JSON by DecodeJsonFromAiOrDallenex and passed on as strings.
	/// </summary>
	private string trackNumber;
	private string timeFinishedRace;
	private string carDetails;
	private string colour;
	private string buttonInput;
	private string posAndRots;
	private string gotToFinishLineBool01;
	
	private JumpCarExtension() {}
	
	void Awake()
	{
	}
	
	/// <summary>
	/// Created lazily on first access through the private constructor, so all callers share one
	/// instance.
	/// </summary>
	public static JumpCarExtension instance {
		get {
			if (_instance == null) {
				_instance = new JumpCarExtension();
			}
			return _instance;
		}
	}
	
	public override string GetWelcomeIntroText()
	{
		return "Play real people" +
			"\n" + "Earn double Coins" +
				"\n" + "Earn your game rank";
	} 
	
	public override Advert GetAdvert()
	{
		return null;
	}
	
	public override bool AllowGuests()
	{
		return false;
	}
	
	public override bool FacebookEnabled()
	{
		return false;
	}
	
	public int GetCoinGain(ZenroRa.Ghost ghost){
		return 100;
	}
	
	/// <summary>
	/// The experience for a win equals the rank of the last opponent chosen, whatever ghost is
	/// passed in.
	/// </summary>
	public int GetExpGain(ZenroRa.Ghost ghost){

		Debug.LogWarning("GetExpGain = opponentsRankSaved = " + opponentsRankSaved);
		return opponentsRankSaved;
	}
	
	/// <summary>
	/// A streak of one adds nothing; from two on, the bonus equals the streak, so three wins in a
	/// row add 3.
	/// </summary>
	public int GetMultipleWinBonusExpGain() {
		int multipleWinBonus = PlayerPrefs.GetInt(PlayerPrefsStrings.WinsInARow, 0);
		Debug.Log("[[[[[[ GetMultipleWinBonusExpGain Here - hopefully after race finished manager one (and debugged twice) ... multipleWinBonus = " + multipleWinBonus);
		if (multipleWinBonus == 1) multipleWinBonus = 0;
		return multipleWinBonus;
	}
	
	public override string GhostReward(ZenroRa.Ghost ghost) {
		return "Not returned - not using this string in JumpCar as this is only used in the dallenex overlay which is not being used for jump car";
	}
	
	public override string PvPReward(ZenroRa.PvP pvp){
		return "Not returned - not using this string in JumpCar as there's no pvp";
	}
	
	public override void PlayPvP(ZenroRa.PvP pvp) {
	}
	
	public override void PvPComplete(ZenroRa.PvP pvp, bool didWin)
	{
	}
	
	public void LoadRandomGhost(TrackReferences.TrackEnum trackToLoadEnum) {
		LoadRandomGhost(trackToLoadEnum, MPRange);
	}
	
	/// <summary>
	/// ratingDifference is the fractional half-width of the window; once it exceeds 1 the search
	/// stops and the connection popup is shown.
	/// </summary>
	public void LoadRandomGhost(TrackReferences.TrackEnum trackToLoadEnum, float ratingDifference) {
		Debug.Log("challengeIsBeingLoaded = " + challengeIsBeingLoaded);
		if (challengeIsBeingLoaded) return;
		challengeIsBeingLoaded = true;
		OpponentGhostData.instance.ResetAllValues();	
		
		string trackString = TrackReferences.trackTypeList.Find( x => x.trackEnum == trackToLoadEnum).TrackKey();
		Debug.Log(trackString);
		
		Debug.LogWarning("Loading ghost with type/trackString = " + trackString);

		int typeOfCar = PlayerPrefs.GetInt(PlayerPrefsStrings.CarSelected);

		float carRating = StaticCarStats.instance.topSpeedAfterTakingUpgradesIntoAccount( 
			typeOfCar,
			PlayerPrefs.GetInt(PlayerPrefsStrings.EngineUpgradeOnCar[typeOfCar]), 
			PlayerPrefs.GetInt(PlayerPrefsStrings.BodyKitUpgradeOnCar[typeOfCar]));

		Debug.Log("ratingDifference = " + ratingDifference);
		
		if (ratingDifference > 1f)
		{
			CorePopupCreator.ShowPopup<MustHaveInternetConnection>("MustHaveInternetConnection", window => {
			});

			challengeIsBeingLoaded = false;
			return;
		}
		// Truncating casts give the bounds; for example, a rating of 200 with difference 0.05 and
		// offset 0 asks for 190 to 210.
		int minRatingToRequest = (int)(carRating*(1f - ratingDifference) + MPOffset);
		int maxRatingToRequest = (int)(carRating*(1f + ratingDifference) + MPOffset);

		Debug.LogWarning("my rating = " + carRating + "    so min to request = " + minRatingToRequest + "   and max to request = " + maxRatingToRequest);
		
		DallenexClientAPI.instance.HandleRequest<GhostRequest, GhostRequestResult>(new GhostRequest(10, minRatingToRequest, maxRatingToRequest, trackString), delegate(GhostRequest ghostRequest, GhostRequestResult ghostRequestResult, RequestState requestState) {
			
			Debug.LogWarning("ghostRequestResult.ghosts.Count = " + ghostRequestResult.ghosts.Count + "      ratingDifference = " + ratingDifference);
			// With no ghosts, the flag is cleared so the recursive call is not blocked, and the
			// window is widened by MPRange; starting from 0.05, this takes about twenty requests
			// to reach the limit.
			if(ghostRequestResult.ghosts.Count <= 0) {
				challengeIsBeingLoaded = false;
				LoadRandomGhost(trackToLoadEnum, ratingDifference+MPRange); 
				return;
			} else {
				// The int overload of Range excludes its upper bound, so every index of the list
				// can be picked.
				int userToLoad = UnityEngine.Random.Range(0, ghostRequestResult.ghosts.Count);
				Debug.Log("userToLoad = " + userToLoad);
				
				Ghost chosenGhost = ghostRequestResult.ghosts[userToLoad];
				opponentsUsername  = chosenGhost.user.username;
				opponentsRank = chosenGhost.user.progress.rank;
				opponentsRankSaved = chosenGhost.user.progress.rank;
				Debug.Log("Current user = " + DallenexClientAPI.instance.userManager.localUser.username + " user to challenge = " + opponentsUsername + " rating/track string = " + trackString);
				
					GhostDataRequest newGhostDataRequest = new GhostDataRequest(new int[] {chosenGhost.id});
					DallenexClientAPI.instance.HandleRequest<GhostDataRequest, GhostDataRequestResult>(newGhostDataRequest, OnGhostLoaded);
				
			}
		});
	}
	
	/// <summary>
	/// Hides the loading screen and waits one frame before setting the popup's texts.
	/// </summary>
	private IEnumerator YieldThenSetTexts(AlertPopup window) {
		TrackSelectGuiManager.ShowBlackLoadingDallenexOpponentScreen(false);
		
		Debug.Log("@@@@@@@@ 0a");
		yield return null;
		Debug.Log("@@@@@@@@ 0b");
		window.SetTextsStrings("Internet", "Must be connected to the internet for multiplayer.\nCheck connection then try again.");
		
		
	}
	
	/// <summary>
	/// Plays a given ghost directly, skipping the rating search. It sets both rank fields and
	/// shares OnGhostLoaded with LoadRandomGhost.
	/// </summary>
	public override void PlayGhost(ZenroRa.Ghost ghost) {
		OpponentGhostData.instance.ResetAllValues();
		opponentsUsername = ghost.user.username;
		opponentsRank = opponentsRankSaved = ghost.user.progress.rank;
		DallenexClientAPI.instance.HandleRequest<GhostDataRequest, GhostDataRequestResult>(new GhostDataRequest(new int[] {ghost.id}), OnGhostLoaded);
	}
	
	/// <summary>
	/// Clears the search flag on every outcome. Playback starts only for a successful request with
	/// at least one ghost, using the first; otherwise the connection popup is shown.
	/// </summary>
	void OnGhostLoaded(ZenroRa.GhostDataRequest request, ZenroRa.GhostDataRequestResult result, ZenroRa.RequestState state){

		challengeIsBeingLoaded = false;
		GlobalCameraInputHandler.SetEnabled(false); //temporarily stop global cam
		
		Debug.Log("OnGhostLoaded running now,     state.result = " + state.result);
		if(state.result == RequestState.Result.SUCCESS)
		{
			if(result.ghosts.Count > 0)
			{
				ghostDataOpp = result.ghosts[0];
				DecodeJsonFromAiOrDallenex(ghostDataOpp.data, true);

				Debug.Log("Ghost has been loaded successfully and sending it to script that turns ghost into car movement :- " + ghostDataOpp);
			}
			else
			{
				CorePopupCreator.ShowPopup<MustHaveInternetConnection>("MustHaveInternetConnection", window => {
				});
			}
		}
		else
		{
			CorePopupCreator.ShowPopup<MustHaveInternetConnection>("MustHaveInternetConnection", window => {
			});
		}
	}

	public void DecodeJsonFromAiOrDallenex(JSONWrapper jsonWrapper, bool usingDallenex) {
		jsonWrapper.Get("trackNumber", ref trackNumber);
		jsonWrapper.Get("timeFinishedRace", ref timeFinishedRace);
		jsonWrapper.Get("carDetails", ref carDetails);
		jsonWrapper.Get("colour", ref colour);
		jsonWrapper.Get("buttonInput", ref buttonInput);
		jsonWrapper.Get("posAndRots", ref posAndRots);

		// Replays without this key count as having reached the finish line.
		if (!jsonWrapper.Get("gotToFinishLineBool01", ref gotToFinishLineBool01)) {
			gotToFinishLineBool01 = "1"; //1 = got to finish line
		}

		OpponentGhostData.instance.SetGhostPlaybackThenLoadTrack(trackNumber, gotToFinishLineBool01, timeFinishedRace, carDetails, colour, buttonInput, posAndRots, usingDallenex);
	}
	
	
	/// <summary>
	/// On a win, the added experience is opponentsRankSaved plus the streak bonus. Leaderboard
	/// submission runs in the add request's callback, whatever state it reports.
	/// </summary>
	public override void GhostComplete(ZenroRa.Ghost ghost, bool didWin) {
		userWonRace = didWin;
		if(didWin)
		{
			// Add exp
			DallenexClientAPI.instance.HandleRequest<AddProgressRequest, AddProgressRequestResult>(new AddProgressRequest(GetExpGain(ghost) + GetMultipleWinBonusExpGain()), delegate(AddProgressRequest request, AddProgressRequestResult result, RequestState state) {
				SubmitScoreToLeaderboard(ghost);
			});
		}
	}

	/// <summary>
	/// Submits the local exp only when it exceeds the value last recorded in PlayerPrefs, and
	/// stores the new value only on success, so a failed submit is tried again after a later win.
	/// The play is added to the world history in every case.
	/// </summary>
	private void SubmitScoreToLeaderboard(ZenroRa.Ghost ghost) {
		
		int dallenexExpToSave = DallenexClientAPI.instance.userManager.localUser.progress.exp;
		if (PlayerPrefs.GetInt(PlayerPrefsStrings.expRecordedToLeaderboard, 0) < dallenexExpToSave)
		{
			DallenexClientAPI.instance.HandleRequest<ScoreSubmitRequest, ScoreSubmitRequestResult>(new ScoreSubmitRequest(dallenexExpToSave), delegate(ScoreSubmitRequest request, ScoreSubmitRequestResult result, RequestState state) {
				Debug.LogWarning(state.result);
				if (state.result == RequestState.Result.SUCCESS)
				{
					PlayerPrefs.SetInt(PlayerPrefsStrings.expRecordedToLeaderboard, dallenexExpToSave);
				}
			});
		}
		
		ghostHistoryWorld.RecordPlay(ghost);
	}
}
