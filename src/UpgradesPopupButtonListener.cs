/*
 * Connects the upgrade popup's upgrade, close and give-coins buttons to
 * UpgradesPopupButtonHandler, calling it on release and then playing the button sound.
 */
using UnityEngine;

public class UpgradesPopupButtonListener : MonoBehaviour {
	
	// InputElements related to buttons
	public InputElement upgrade;
	public InputElement close;
	public InputElement giveCoins;
	
	public UpgradesPopupButtonHandler upgradesPopupButtonHandler;
	
	/// <summary>
	/// Subscribed on enable and removed on disable with the same delegates, so a disabled popup
	/// ignores input and re-enabling never doubles a handler.
	/// </summary>
	void OnEnable()
	{
		upgrade.inputAction += UpgradeBtn;
		close.inputAction += CloseBtn;
		giveCoins.inputAction += GiveCoinsBtn;
	}
	
	void OnDisable()
	{
		upgrade.inputAction -= UpgradeBtn;
		close.inputAction -= CloseBtn;
		giveCoins.inputAction -= GiveCoinsBtn;
	}

	void UpgradeBtn(InputElement element, InputElement.InputAction action, IInput input)
	{
		if(action == InputElement.InputAction.UP)
		{
			print ("Upgrade pressed");
			// The handler runs before the sound, so the sound plays even when the spend fails and
			// nothing changes.
			upgradesPopupButtonHandler.UpgradeBtnPressed();
			ButtonAndSlideOutSfx.PlaySound(ButtonAndSlideOutSfx.SoundType.BUTTON_PRESS);
		}
	}
	
	void CloseBtn(InputElement element, InputElement.InputAction action, IInput input)
	{
		if(action == InputElement.InputAction.UP)
		{
			print ("Close pressed1");
			upgradesPopupButtonHandler.CloseBtnPressed();
			ButtonAndSlideOutSfx.PlaySound(ButtonAndSlideOutSfx.SoundType.BUTTON_PRESS);
		}
	}
	
	void GiveCoinsBtn(InputElement element, InputElement.InputAction action, IInput input)
	{
		if(action == InputElement.InputAction.UP)
		{
			upgradesPopupButtonHandler.GiveCoinsBtnPressed();
			ButtonAndSlideOutSfx.PlaySound(ButtonAndSlideOutSfx.SoundType.BUTTON_PRESS);
		}
	}
}
