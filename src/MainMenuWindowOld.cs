/*
 * A main menu window that closes any open LoadingWindow when it opens, persists across scene
 * loads, and on start resets time scale and the physics step. Its three buttons are hooked while
 * the component is enabled and unhooked when it is disabled. Play and Options each load another
 * window through LoadingWindow.Load and close this one in the load callback. The third button only
 * logs a warning.
 */
using UnityEngine;

public class MainMenuWindowOld : Window {
	public InputElement playBtn;
	public InputElement optionsBtn;
	public InputElement moreGamesBtn;

	public override void onOpen() {
		base.onOpen();

        if (WindowManager.defaultManager.getWindowOfType<LoadingWindow>() != null) {
			WindowManager.defaultManager.getWindowOfType<LoadingWindow>().Close();
		} // end if
	} // end onOpen

	protected override void Start() {
		base.Start();

        DontDestroyOnLoad(gameObject);

        TimeJH.SetTimeScale(1f);
        // The physics step follows whatever Time.timeScale now holds, e.g. 0.03 s at scale 1 or
        // 0.015 s at scale 0.5.
        Time.fixedDeltaTime = 0.03F * Time.timeScale;
    }

	void OnEnable() {
		playBtn.inputAction += new InputElement.OnInputAction(PlayBtn);
		optionsBtn.inputAction += new InputElement.OnInputAction(OptionsBtn);
		moreGamesBtn.inputAction += new InputElement.OnInputAction(MoreGamesBtn);
	}

	void OnDisable() {
		playBtn.inputAction -= new InputElement.OnInputAction(PlayBtn);
		optionsBtn.inputAction -= new InputElement.OnInputAction(OptionsBtn);
		moreGamesBtn.inputAction -= new InputElement.OnInputAction(MoreGamesBtn);
	}

	void PlayBtn(InputElement element, InputElement.InputAction action, IInput input) {
		if(action == InputElement.InputAction.Select) {
			LoadingWindow.Load<CarSelectWindow>("CarSelectWindow", delegate() {
				Close();
			});
		}
	}

	void OptionsBtn(InputElement element, InputElement.InputAction action, IInput input) {
		if(action == InputElement.InputAction.Select) {
			LoadingWindow.Load<OptionsWindow>("OptionsWindow", delegate() {
				Close();
			});
		}
	}

	void MoreGamesBtn(InputElement element, InputElement.InputAction action, IInput input) {
		if(action == InputElement.InputAction.Select) {
			Debug.LogWarning("No more games functionality yet");
		}
	}
}
