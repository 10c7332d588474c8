/*
 * Routes presses on the track-select buttons to TrackSelectButtonHandler, or to the window for
 * back, and plays the button sound. Handlers are attached in OnEnable and detached in OnDisable,
 * and each acts only on PressInside. The three AI buttons share one handler that turns the pressed
 * element into an index from 0 to 2. DisableButtonsInCaseOfMultiplePresses detaches just those AI
 * handlers; detaching them again in OnDisable removes nothing.
 */
using UnityEngine;

public class TrackSelectButtonListener : MonoBehaviour {

	public InputElement backBtn;
	public InputElement aiBtn1, aiBtn2, aiBtn3, multiplayer, logOutBtn, nextTrack, previousTrack, gameCenterBtn;
	
	private int aiNumber;
	
	public TrackSelectButtonHandler trackSelectButtonHandler;
	private TrackSelectWindow trackSelectWindow;

	private void OnEnable ()
	{
		backBtn.inputAction += BackBtn;
		aiBtn1.inputAction += AiBtn;
		aiBtn2.inputAction += AiBtn;
		aiBtn3.inputAction += AiBtn;
		multiplayer.inputAction += MultiplayerBtn;
		logOutBtn.inputAction += LogOutOfMultiplayerBtn;
		nextTrack.inputAction += ChangeTrack;
		previousTrack.inputAction += ChangeTrack;
		gameCenterBtn.inputAction += GameCenterBtnPressed;
	}

	private void OnDisable ()
	{
		backBtn.inputAction -= BackBtn;
		aiBtn1.inputAction -= AiBtn;
		aiBtn2.inputAction -= AiBtn;
		aiBtn3.inputAction -= AiBtn;
		multiplayer.inputAction -= MultiplayerBtn;
		logOutBtn.inputAction -= LogOutOfMultiplayerBtn;
		nextTrack.inputAction -= ChangeTrack;
		previousTrack.inputAction -= ChangeTrack;
		gameCenterBtn.inputAction -= GameCenterBtnPressed;
	}

	private void Start ()
	{
		// Found in Start, so BackBtn depends on Start having run before the first press.
		trackSelectWindow = WindowManager.defaultManager.getWindowOfType < TrackSelectWindow > ();
	}

	// Testing to see what aibtn has been preseed in the list of ai buttons in the world
	// once determined sets that number to "aiNumber" to be passed on to the track selector script
	private void AiBtn (InputElement element, InputElement.InputAction action, IInput input)
	{
		if (action == InputElement.InputAction.PressInside)
		{
			// Only the three AI buttons call this handler, so one branch matches: aiBtn1 gives 0,
			// aiBtn2 gives 1, aiBtn3 gives 2.
			if (element == aiBtn1)
			{
				aiNumber = 0;
			}
			if (element == aiBtn2)
			{
				aiNumber = 1;
			}
			if (element == aiBtn3)
			{
				aiNumber = 2;
			}
			trackSelectButtonHandler.PressedPlayAiBtn (aiNumber);
			ButtonAndSlideOutSfx.PlaySound (ButtonAndSlideOutSfx.SoundType.BUTTON_PRESS);
		}
	}

	private void MultiplayerBtn (InputElement element, InputElement.InputAction action, IInput input)
	{
		if (action == InputElement.InputAction.PressInside)
		{
			trackSelectButtonHandler.PressedMultiplayerBtn ();
			ButtonAndSlideOutSfx.PlaySound (ButtonAndSlideOutSfx.SoundType.BUTTON_PRESS);
		}
	}
	
	private void LogOutOfMultiplayerBtn (InputElement element, InputElement.InputAction action, IInput input)
	{
		if (action == InputElement.InputAction.PressInside)
		{
			// The username is read only when logged in, since LoggedIn also covers a missing
			// client instance.
			if (TrackSelectButtonHandler.LoggedIn ())
			{
				Debug.LogWarning ("Attempt logout of: " + ZenroRa.DallenexClientAPI.instance.userManager.localUser.username);
			}
			trackSelectButtonHandler.Logout ();
			ButtonAndSlideOutSfx.PlaySound (ButtonAndSlideOutSfx.SoundType.BUTTON_PRESS);
		}
	}

	private void BackBtn (InputElement element, InputElement.InputAction action, IInput input)
	{
		if (action == InputElement.InputAction.PressInside)
		{
			trackSelectWindow.BackToCarSelect ();
			ButtonAndSlideOutSfx.PlaySound (ButtonAndSlideOutSfx.SoundType.BUTTON_PRESS);
		}
	}

	private void ChangeTrack (InputElement element, InputElement.InputAction action, IInput input)
	{
		if (action == InputElement.InputAction.PressInside)
		{
			// Any element other than nextTrack, meaning previousTrack, moves back a track.
			if (element == nextTrack){
				trackSelectButtonHandler.ChangeTrack (true);
			}
			else {
				trackSelectButtonHandler.ChangeTrack (false);				
			}
			ButtonAndSlideOutSfx.PlaySound (ButtonAndSlideOutSfx.SoundType.BUTTON_PRESS);
		}
	}

	/// <summary>
	/// Stops a second AI press from loading another ghost; back, multiplayer and track buttons stay
	/// active.
	/// </summary>
	public void DisableButtonsInCaseOfMultiplePresses ()
	{
		aiBtn1.inputAction -= AiBtn;
		aiBtn2.inputAction -= AiBtn;
		aiBtn3.inputAction -= AiBtn;
	}

    private void GameCenterBtnPressed(InputElement element, InputElement.InputAction action, IInput input)
    {
        // Unlike the other buttons, this press plays no sound.
        if (action == InputElement.InputAction.PressInside)
        {
           // The handler does its work only in iOS builds; elsewhere the press has no effect.
           trackSelectButtonHandler.GameCenterBtnPressed();
        }
    }


}
