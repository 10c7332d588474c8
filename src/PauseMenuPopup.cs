/*
 * A pause popup that on start slows time through TimeJH, mutes the audio listener and sets
 * MainLevelManager.gamePaused. OnClose clears the flag first, then restores time scale 1 and full
 * volume.
 */
using UnityEngine;

public class PauseMenuPopup : CorePopupCreator {
    protected override void Start () {
        base.Start();

        DontDestroyOnLoad(gameObject);

        TimeJH.SetTimeScale(0.03f, 0.0000006899999974971f, false);
        AudioListener.volume = 0f;

        MainLevelManager.gamePaused = true;
	} // end Start
	
	public override void OnClose () {
        MainLevelManager.gamePaused = false;

        base.OnClose();
        TimeJH.SetTimeScale(1f);
        AudioListener.volume = 1f;
    } // end OnClose
} // end class PauseMenuPopup
