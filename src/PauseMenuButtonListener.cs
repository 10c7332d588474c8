/*
 * Routes the pause menu's close, restart and main menu buttons to PauseMenuButtonHandler, reacting
 * only on release and playing no button sounds.
 */
using UnityEngine;

public class PauseMenuButtonListener : MonoBehaviour {

	// InputElements related to buttons
	public InputElement close;
	public InputElement restartBtn;
	public InputElement mainMenuBtn;

	public PauseMenuButtonHandler pauseMenuButtonHandler;

	/// <summary>
	/// Handlers are attached on enable and detached on disable with the same delegates, so
	/// re-enabling the menu never registers them twice.
	/// </summary>
	void OnEnable()
	{
		close.inputAction += CloseBtn;
		restartBtn.inputAction += RestartBtn;
		mainMenuBtn.inputAction += MainMenuBtn;
	}
	
	void OnDisable()
	{
		close.inputAction -= CloseBtn;
		restartBtn.inputAction -= RestartBtn;
		mainMenuBtn.inputAction -= MainMenuBtn;
	}

	void CloseBtn(InputElement element, InputElement.InputAction action, IInput input)
	{
		// Only UP triggers the close, so press-down events are ignored.
		if(action == InputElement.InputAction.UP)
		{
			pauseMenuButtonHandler.CloseBtnPressed();
		}
	}
	
	void RestartBtn(InputElement element, InputElement.InputAction action, IInput input)
	{
		if(action == InputElement.InputAction.UP)
		{
			pauseMenuButtonHandler.RestartBtnPressed();
		}
	}
	
	void MainMenuBtn(InputElement element, InputElement.InputAction action, IInput input)
	{
		if(action == InputElement.InputAction.UP)
		{
			pauseMenuButtonHandler.MainMenuBtnPressed();
		}
	}
}
