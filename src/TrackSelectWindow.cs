/*
 * A track selection window that, when opened, closes any open loading window and track window, and
 * on start chooses the initially selected track number. If the just-unlocked flag is set, it picks
 * the highest unlocked track from 5 down to 1, or 0 otherwise, and clears the flag; without the
 * flag it restores the last played track. It then resets opponent ghost data, hides the coins and
 * level GUI, changes the music and sets white ambient light. The static instance property looks up
 * the open window through the window manager.
 */
using UnityEngine;

public class TrackSelectWindow : WindowJH
{
    private int _trackNumber = 0;


    public override void onOpen() {
        base.onOpen();

        if (WindowManager.defaultManager.getWindowOfType<LoadingWindow>() != null) {
            WindowManager.defaultManager.getWindowOfType<LoadingWindow>().Close();
        } // end if

        if (WindowManager.defaultManager.getWindowOfType<TrackWindow>() != null) {
            WindowManager.defaultManager.getWindowOfType<TrackWindow>().Close();
        } // end if
    } // end onOpen

    protected override void Start()
    {
        base.Start();

        DontDestroyOnLoad(gameObject);

        if (PlayerPrefs.GetInt(PlayerPrefsStrings.JustUnlockedNewTrack, 0) == 1)
        {
            // Checked from the highest index down, so with tracks 2 and 4 unlocked the selection
            // is 4; index 0 is never checked and is only the fallback.
            if (PlayerPrefs.GetInt(PlayerPrefsStrings.UnlockedTrack[5], 0) == 1)
            {
                trackNumber = 5;
            }
            else if (PlayerPrefs.GetInt(PlayerPrefsStrings.UnlockedTrack[4], 0) == 1)
            {
                trackNumber = 4;
            }
            else if (PlayerPrefs.GetInt(PlayerPrefsStrings.UnlockedTrack[3], 0) == 1)
            {
                trackNumber = 3;
            }
            else if (PlayerPrefs.GetInt(PlayerPrefsStrings.UnlockedTrack[2], 0) == 1)
            {
                trackNumber = 2;
            }
            else if (PlayerPrefs.GetInt(PlayerPrefsStrings.UnlockedTrack[1], 0) == 1)
            {
                trackNumber = 1;
            }
            else
            {
                trackNumber = 0;
            }

            // Clearing the flag makes later starts use the last played track instead.
            PlayerPrefs.SetInt(PlayerPrefsStrings.JustUnlockedNewTrack, 0);
        }
        else
        {
            trackNumber = PlayerPrefs.GetInt(PlayerPrefsStrings.LastPlayedTrack, 0);
        } // end if-else

        OpponentGhostData.instance.ResetAllValues();

        CoinsAndLevelGuiManager.HideGui();

        Music.ChangeMusic(true);

        RenderSettings.ambientLight = new Color(1f, 1f, 1f, 1f);
    }
    
    public void BackToCarSelect() {
        LoadingWindow.Load<CarSelectWindow>("CarSelectWindow", Close);
    }





    public static TrackSelectWindow instance
    {
        get
        {
            return WindowManager.defaultManager.getWindowOfType<TrackSelectWindow>();
        }
    } // end instance

    public int trackNumber
    {
        get
        {
            return _trackNumber;
        } // end get

        set
        {
            _trackNumber = value;
        } // end set
    } // end trackNumber
}
