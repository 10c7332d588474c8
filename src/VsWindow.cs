/*
 * Shows the versus screen before a race and closes it once the race starts. Start picks the mode.
 * With no online opponent ghost data it fills the computer-opponent labels; otherwise it fills the
 * online labels with both usernames and ranks. While the window is enabled it listens to Timer's
 * raceStarted event, which leads through SetActiveVsScreen to Close. DontDestroyOnLoad keeps the
 * window alive while the race scene loads, so the event can still reach it.
 */
using UnityEngine;

public class VsWindow : Window 
{
	public GameObject AiTexts;
	public GameObject DallenexTexts;
	
	// CURRENT USER
	public tk2dTextMesh currentUsersNameText;
	
	// OPPONENT
	public tk2dTextMesh opponentNameText;
	
	// CURRENT USER
	public tk2dTextMesh dallenexCurrentUsersNameText;
	
	// OPPONENT
	public tk2dTextMesh dallenexOpponentNameText;
	
	// CURRENT USER LEVEL
	public tk2dTextMesh usersLevelText;
	
	// OPP LEVEL
	public tk2dTextMesh oppLevelText;
	
	// LEVEL TEXT OR COMPUTER TEXT
	public tk2dTextMesh levelOrComputerText;
	
	DefaultString[] aiNames;
	
	public enum VsToShow
	{
		NONE,
		AI,
		DALLENEX
	};
	
	/// <summary>
	/// Paired with OnDisable, so the handler is registered once per enable and removed from Timer
	/// when the window is disabled.
	/// </summary>
	void OnEnable()
    {
        Timer.instance.raceStarted += RaceStartedNow;
	}

    //disable event
    void OnDisable()
    {
        Timer.instance.raceStarted -= RaceStartedNow;
	}

	protected override void Start ()
	{
		base.Start();
		
		if (JumpCarExtension.instance.ghostDataOpp == null)
		{
			SetAiVsTexts();
			//Set level text to computer
			levelOrComputerText.text = "COMPUTER";
		}
		else
		{
			SetDallenexVsTexts();
			levelOrComputerText.text = "LEVEL";
		}
		
		levelOrComputerText.Commit();
		
		DontDestroyOnLoad(this.gameObject);
		
	}
	
	void SetAiVsTexts()
	{
		currentUsersNameText.text = "You";
		currentUsersNameText.Commit();

		// trackNumber 0 to 7 selects the name list for tracks 1 to 8; for example, trackNumber 2
		// uses aiNamesTrack3.
		if (StaticGlobalManager.trackNumber == 0)
		{
			aiNames = AiNames.instance.aiNamesTrack1;
		}
		else if (StaticGlobalManager.trackNumber == 1)
		{
			aiNames = AiNames.instance.aiNamesTrack2;
		}
		else if (StaticGlobalManager.trackNumber == 2)
		{
			aiNames = AiNames.instance.aiNamesTrack3;
		}
		else if (StaticGlobalManager.trackNumber == 3)
		{
			aiNames = AiNames.instance.aiNamesTrack4;
		}
		else if (StaticGlobalManager.trackNumber == 4)
		{
			aiNames = AiNames.instance.aiNamesTrack5;
		}
		else if (StaticGlobalManager.trackNumber == 5)
		{
			aiNames = AiNames.instance.aiNamesTrack6;
		}
		else if (StaticGlobalManager.trackNumber == 6)
		{
			aiNames = AiNames.instance.aiNamesTrack7;
		}
		else if (StaticGlobalManager.trackNumber == 7)
		{
			aiNames = AiNames.instance.aiNamesTrack8;
		}
		else
		{
			Debug.LogError ("Need to set correct track number");
		}
		
		// The index of the challenged computer opponent picks the name within that track's list.
		opponentNameText.text = (string)aiNames[StaticGlobalManager.aiOpponentBeingChallenged];
		opponentNameText.Commit();

		SetActiveVsScreen(VsToShow.AI);
	}
	
	void SetDallenexVsTexts()
	{
		dallenexCurrentUsersNameText.text = "You";
		dallenexCurrentUsersNameText.Commit();
		
		//Opponents username
		dallenexOpponentNameText.text = JumpCarExtension.instance.opponentsUsername;
		dallenexOpponentNameText.Commit();

		//Commit the level texts to users and opponents
		usersLevelText.text = "" + ZenroRa.DallenexClientAPI.instance.userManager.localUser.progress.rank;
		usersLevelText.Commit();

		//Commit the level texts to users and opponents
		oppLevelText.text = "" + JumpCarExtension.instance.opponentsRank;
		oppLevelText.Commit();
	
		SetActiveVsScreen(VsToShow.DALLENEX);
	}
	
    void RaceStartedNow()
    {
		SetActiveVsScreen(VsToShow.NONE);
	}
	
	/// <summary>
	/// Only NONE has an effect, which is to close the window; AI and DALLENEX change nothing here.
	/// </summary>
	void SetActiveVsScreen(VsToShow vsToShow)
	{
		if (vsToShow == VsToShow.NONE)
		{
			Close();
		}
	}
}
