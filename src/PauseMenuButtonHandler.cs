/*
 * Each pause menu action hides the popup. Restart and main menu first ask the HUD window to
 * restart the race or to return to track select.
 */
using UnityEngine;

public class PauseMenuButtonHandler : MonoBehaviour {
	
	public void CloseBtnPressed()
	{
		CorePopupCreator.HidePopup();
	}
	
	public void RestartBtnPressed()
	{
		WindowManager.defaultManager.getWindowOfType<HudWindow>().StartRaceWithEitherAiOrDallenex();
		CorePopupCreator.HidePopup();
	}
	
	public void MainMenuBtnPressed()
	{
		WindowManager.defaultManager.getWindowOfType<HudWindow>().BackToTrackSelect();
		CorePopupCreator.HidePopup();
	}
}
