/*
 * Connects the sign-up, play-as-guest and close buttons of the persuader popup to
 * DallenexPersuaderButtonHandler. It acts only when a press is released and plays the button sound
 * after each handler call.
 */
using UnityEngine;

public class DallenexPersuaderButtonListener : MonoBehaviour {
	
	public InputElement signUp;
	public InputElement playAsGuestBtn;
	public InputElement close;

	public DallenexPersuaderButtonHandler dallenexPersuaderButtonHandler;

	/// <summary>
	/// Subscribing here and removing the same delegates in OnDisable stops a disabled popup from
	/// reacting, and keeps handlers from piling up when the object is enabled again.
	/// </summary>
	void OnEnable()
	{
		signUp.inputAction += SignUpBtn;
		playAsGuestBtn.inputAction += PlayAsGuestBtn;
		close.inputAction += CloseBtn;
	}

	void OnDisable()
	{
		signUp.inputAction -= SignUpBtn;
		playAsGuestBtn.inputAction -= PlayAsGuestBtn;
		close.inputAction -= CloseBtn;
	}

	void SignUpBtn(InputElement element, InputElement.InputAction action, IInput input)
	{
		// Only UP acts, so a press that ends in any other action does nothing.
		if(action == InputElement.InputAction.UP)
		{
			print ("SignUpBtn pressed");
			dallenexPersuaderButtonHandler.SignUpBtnPressed();
			ButtonAndSlideOutSfx.PlaySound(ButtonAndSlideOutSfx.SoundType.BUTTON_PRESS);
		}
	}
	
	void PlayAsGuestBtn(InputElement element, InputElement.InputAction action, IInput input)
	{
		if(action == InputElement.InputAction.UP)
		{
			dallenexPersuaderButtonHandler.PlayAsGuestBtnPressed();
			ButtonAndSlideOutSfx.PlaySound(ButtonAndSlideOutSfx.SoundType.BUTTON_PRESS);
		}
	}
	
	void CloseBtn(InputElement element, InputElement.InputAction action, IInput input)
	{
		if(action == InputElement.InputAction.UP)
		{
			print ("Close pressed");
			dallenexPersuaderButtonHandler.CloseBtnPressed();
			ButtonAndSlideOutSfx.PlaySound(ButtonAndSlideOutSfx.SoundType.BUTTON_PRESS);
		}
	}
}
