/*
 * An options window that toggles sound, music and shadow settings, logs out of the client API, and
 * clears all saved preferences. On start it persists across scenes, resets time scale, fills the
 * three labels through SetTexts, and moves the logout button aside when no user is logged in. Each
 * toggle stores its new value and then calls SetTexts, so the labels always reread the saved
 * state. The music toggle also raises the static changeOfMusic event. Back loads the main menu and
 * closes this window in the load callback.
 */
using UnityEngine;

public class OptionsWindow : Window {
    /// <summary>
    /// Raised with no arguments after the music preference flips, so subscribers must read
    /// PlayerPrefs themselves to learn the new value.
    /// </summary>
    public delegate void ChangeOfMusic();
    public static event ChangeOfMusic changeOfMusic;

    public InputElement backBtn;
	public InputElement soundBtn;
	public InputElement musicBtn;
    public InputElement logoutOfDallenexBtn;
    public InputElement deletePrefs;
    public InputElement shadowsBtn;

    public tk2dTextMesh musicText;
	public tk2dTextMesh sfxText;
    public tk2dTextMesh shadowsText;
    public tk2dTextMesh logoutBtnText;

    public GameObject dallenexLogoutBtn;
    public Transform dallenexLogoutBtnInactivePos;

    /// <summary>
    /// Fallback for the shadows key when it is absent, so shadows count as on until first toggled.
    /// </summary>
    int ShadowsDefault = 1;

    public override void onOpen() {
		base.onOpen();

        if (WindowManager.defaultManager.getWindowOfType<LoadingWindow>() != null) {
			WindowManager.defaultManager.getWindowOfType<LoadingWindow>().Close();
		} // end if
	} // end onOpen

	void OnEnable() {
		backBtn.inputAction += new InputElement.OnInputAction(BackBtn);
		soundBtn.inputAction += new InputElement.OnInputAction(SoundBtn);
		musicBtn.inputAction += new InputElement.OnInputAction(MusicBtn);
        logoutOfDallenexBtn.inputAction += LogoutOfDallenexBtn;
        deletePrefs.inputAction += DeletePrefs;
        shadowsBtn.inputAction += ShadowsBtn ;
    } // end OnEnable

    void OnDisable() {
		backBtn.inputAction -= new InputElement.OnInputAction(BackBtn);
		soundBtn.inputAction -= new InputElement.OnInputAction(SoundBtn);
		musicBtn.inputAction -= new InputElement.OnInputAction(MusicBtn);
        logoutOfDallenexBtn.inputAction -= LogoutOfDallenexBtn;
        deletePrefs.inputAction -= DeletePrefs;
        shadowsBtn.inputAction -= ShadowsBtn;
    } // end OnDisable

    protected override void Start() {
		base.Start();
		
		DontDestroyOnLoad(gameObject);
        
        TimeJH.SetTimeScale(1f);
        
        SetTexts();

        CheckIfDallenexLoggedIn();
    }

	void SetTexts() {
		// Sound reads the in-memory flag, while music and shadows read stored ints whose fallback
		// is 1, so a missing key shows On.
		if(StaticGlobalManager.soundOn == true) {
			sfxText.text = "Sound On";
		} else {
			sfxText.text = "Sound Off";
		}
		sfxText.Commit();

		if(PlayerPrefs.GetInt(PlayerPrefsStrings.Music, 1) == 0) {
			musicText.text = "Music Off";
		} else {
			musicText.text = "Music On";
		} // end if-else
		musicText.Commit();

        if (PlayerPrefs.GetInt(PlayerPrefsStrings.enableShadows, ShadowsDefault) == 0) {
            shadowsText.text = "Shadows Off";
        } else {
            shadowsText.text = "Shadows On";
        }
        shadowsText.Commit();
    }

    private void CheckIfDallenexLoggedIn() {
        if(!ZenroRa.DallenexClientAPI.instance.isLoggedIn) {
            HideDallenexLogoutBtn();
        }
    }

    private void HideDallenexLogoutBtn() {
        // The button is only moved to the inactive anchor's world position, not disabled.
        dallenexLogoutBtn.transform.position = dallenexLogoutBtnInactivePos.position;
    }

    void BackBtn(InputElement element, InputElement.InputAction action, IInput input) {
		if(action == InputElement.InputAction.Select) {
			LoadingWindow.Load<MainMenuWindow>("MainMenuWindow", delegate() {
				Close();
			});

			ButtonAndSlideOutSfx.PlaySound(ButtonAndSlideOutSfx.SoundType.BUTTON_PRESS);
		}
	}

	void SoundBtn(InputElement element, InputElement.InputAction action, IInput input) {
		if(action == InputElement.InputAction.Select) {
			// Flips the static flag and saves the matching 0 or 1 under the sound key; the label
			// is driven only by the flag.
			if(StaticGlobalManager.soundOn == true) {
				StaticGlobalManager.soundOn = false;
				PlayerPrefs.SetInt(PlayerPrefsStrings.Sound, 0);
			} else {
				StaticGlobalManager.soundOn = true;
				PlayerPrefs.SetInt(PlayerPrefsStrings.Sound, 1);
			}
			SetTexts();

			ButtonAndSlideOutSfx.PlaySound(ButtonAndSlideOutSfx.SoundType.BUTTON_PRESS);
		}
	}

	void MusicBtn(InputElement element, InputElement.InputAction action, IInput input) {
		if(action == InputElement.InputAction.Select) {
			// Only stored values 1 and 0 are flipped; any other stored int is left as is, and the
			// label then still reads Music On.
			if(PlayerPrefs.GetInt(PlayerPrefsStrings.Music, 1) == 1) {
                PlayerPrefs.SetInt(PlayerPrefsStrings.Music, 0);
			} else if(PlayerPrefs.GetInt(PlayerPrefsStrings.Music, 1) == 0) {
                PlayerPrefs.SetInt(PlayerPrefsStrings.Music, 1);
			}
			SetTexts();

			Debug.LogWarning("Music = " + PlayerPrefs.GetInt(PlayerPrefsStrings.Music, 1));
			
			// The null check avoids invoking the event when it has no subscribers, which would
			// throw.
			if(OptionsWindow.changeOfMusic != null) {
				OptionsWindow.changeOfMusic();
			}

			ButtonAndSlideOutSfx.PlaySound(ButtonAndSlideOutSfx.SoundType.BUTTON_PRESS);
		}
	}

    void LogoutOfDallenexBtn(InputElement element, InputElement.InputAction action, IInput input) {
		if (action == InputElement.InputAction.Select) {
			// Logout and the label change happen only while logged in; the press sound plays in
			// either case.
			if (ZenroRa.DallenexClientAPI.instance.isLoggedIn) {
				ZenroRa.DallenexClientAPI.instance.Logout();

                logoutBtnText.text = "Logged out!";
                logoutBtnText.Commit();
            }

            ButtonAndSlideOutSfx.PlaySound(ButtonAndSlideOutSfx.SoundType.BUTTON_PRESS);
		}
	}

    void DeletePrefs(InputElement element, InputElement.InputAction action, IInput input) {
        if(action == InputElement.InputAction.Select) {
            // Removes every PlayerPrefs key, including the music, shadows and track keys read here
            // and in TrackSelectWindow; the labels are not refreshed afterwards.
            PlayerPrefs.DeleteAll();
        }
    }

    void ShadowsBtn(InputElement element, InputElement.InputAction action, IInput input)
    {
        if (action == InputElement.InputAction.Select)
        {
            // Same flip as music, with ShadowsDefault as the fallback, so a missing key reads 1
            // and becomes 0 on the first press.
            if (PlayerPrefs.GetInt(PlayerPrefsStrings.enableShadows, ShadowsDefault) == 1)
            {
                PlayerPrefs.SetInt(PlayerPrefsStrings.enableShadows, 0);
            }
            else if (PlayerPrefs.GetInt(PlayerPrefsStrings.enableShadows, ShadowsDefault) == 0)
            {
                PlayerPrefs.SetInt(PlayerPrefsStrings.enableShadows, 1);
            }
            SetTexts();
        }
    }
}
