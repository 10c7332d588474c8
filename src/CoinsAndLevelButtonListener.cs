/*
 * Routes four InputElement buttons to CoinsAndLevelButtonHandler, subscribing in OnEnable and
 * unsubscribing in OnDisable. Each handler acts only on the UP action, so a press counts when the
 * button is released. It then calls the matching handler method and plays the shared button-press
 * sound.
 */
using UnityEngine;

public class CoinsAndLevelButtonListener : MonoBehaviour
{
	public InputElement extraCoinsBtn;
	public InputElement extraFuelBtn;
    public InputElement signUpToDallenexBtn;
    public InputElement tapjoyFreeCoinsBtn;

	/// <summary>
	/// This class only filters input and plays the sound. The handler carries out each action.
	/// </summary>
	public CoinsAndLevelButtonHandler coinsAndLevelButtonHandler;
	
	private void OnEnable ()
    {
		extraCoinsBtn.inputAction += this.ExtraCoinsBtn;
        extraFuelBtn.inputAction += this.ExtraFuelBtn;
        signUpToDallenexBtn.inputAction += this.SignUpToDallenexBtn;
        tapjoyFreeCoinsBtn.inputAction += this.FreeCoinsBtn;
	}
	
	private void OnDisable ()
    {
		extraCoinsBtn.inputAction -= this.ExtraCoinsBtn;
        extraFuelBtn.inputAction -= this.ExtraFuelBtn;
        signUpToDallenexBtn.inputAction -= this.SignUpToDallenexBtn;
        tapjoyFreeCoinsBtn.inputAction -= this.FreeCoinsBtn;
    }
	
	private void ExtraCoinsBtn(InputElement element, InputElement.InputAction action, IInput input)
    {
		// DOWN, OUT and CANCELLED are ignored, so sliding off the button before releasing it
		// triggers nothing.
		if(action == InputElement.InputAction.UP)
        {
			coinsAndLevelButtonHandler.ExtraCoinsBtnPressed();
            ButtonAndSlideOutSfx.PlaySound(ButtonAndSlideOutSfx.SoundType.BUTTON_PRESS);
		}
	}

    private void ExtraFuelBtn(InputElement element, InputElement.InputAction action, IInput input)
    {
        if (action == InputElement.InputAction.UP)
        {
            coinsAndLevelButtonHandler.ExtraFuelBtnPressed();
            ButtonAndSlideOutSfx.PlaySound(ButtonAndSlideOutSfx.SoundType.BUTTON_PRESS);
        }
    }
	
	private void SignUpToDallenexBtn(InputElement element, InputElement.InputAction action, IInput input)
    {
        if (action == InputElement.InputAction.UP)
        {
            coinsAndLevelButtonHandler.SignUpToDallenexBtnPressed();
            ButtonAndSlideOutSfx.PlaySound(ButtonAndSlideOutSfx.SoundType.BUTTON_PRESS);
        }
    }

    private void FreeCoinsBtn(InputElement element, InputElement.InputAction action, IInput input)
    {
        if (action == InputElement.InputAction.UP)
        {
            coinsAndLevelButtonHandler.FreeCoinsBtnPressed();
            ButtonAndSlideOutSfx.PlaySound(ButtonAndSlideOutSfx.SoundType.BUTTON_PRESS);
        }
    }
}
