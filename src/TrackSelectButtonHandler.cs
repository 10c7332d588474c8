using ZenroRa;
using UnityEngine;

public class TrackSelectButtonHandler :MonoBehaviour {
	
	public TrackSelectOpponentHandler trackSelectOpponentHandler;
	public TrackSelectGuiManager trackSelectGuiManager;

	private void Start () {
	}

	// Loads the chosen AI opponent
	public void PressedPlayAiBtn (int _aiNumber)
	{
			trackSelectOpponentHandler.LoadAiGhost (_aiNumber);
	}

	// Loads a random Dallenex opponent, or asks the player to log in first
	public void PressedMultiplayerBtn ()
	{
		if (PlayerPrefs.GetInt (PlayerPrefsStrings.AiLevelUnlockedOnTrack [0], 0) > 0 || trackSelectOpponentHandler.testAllowAllAi)
		{
				if (PlayerPrefs.GetInt (PlayerPrefsStrings.UnlockedTrack [TrackSelectWindow.instance.trackNumber]) == 1 || trackSelectOpponentHandler.testAllowAllAi)
				{
					if (LoggedIn ())
					{
						TrackSelectOpponentHandler.LoadRandomDallenexGhost ();
					}
					else
					{
						DallenexPersuaderManager.ShowDallenexPersuader ();
					}
				}
				else
				{
					Debug.Log ("Must unlock track first");
				}
		}
		else
		{
			Debug.Log ("Must beat first ai on first track before playing multiplayer");
		}
	}

	public void Logout ()
	{
		if (LoggedIn ())
		{
			DallenexClientAPI.instance.Logout ();
			Debug.Log ("Logged out");
		}
		else
		{
			Debug.Log ("Could not log out as user was not logged in");
		}
	}

	public static bool LoggedIn ()
	{
		if (DallenexClientAPI.instance != null) {
						return DallenexClientAPI.instance.isLoggedIn;
				} else {
						return false;
				}
	}

	private void Update () {
		if (OpenDallenexLoginPage.dallenexLoginWindowOpen == true && LoggedIn () == true)
		{
			OpenDallenexLoginPage.ChangeDallenexOverlayState (false);		
		}
	}

	public void ChangeTrack (bool nextTrack)
	{
		trackSelectGuiManager.ChangeTrack (nextTrack);
	}

    public void GameCenterBtnPressed()
    {
#if UNITY_IOS
        if (VanillaIOSGeek.GameCenterHelper.CheckIfSignedIn())
            VanillaIOSGeek.GameCenterHelper.OpenDashboardGameCenter();
        else
            TrackSelectWindow.instance.SetTextOnlinePageDisplay("YOU ARE NOT SIGNED INTO GAME CENTER.");
#endif
    }



}
