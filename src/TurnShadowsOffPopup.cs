/*
 * A popup that, like the pause popup, slows time, mutes audio and marks the game paused on start,
 * then undoes all three in OnClose. While enabled it disables global camera input and hooks its
 * two buttons. Both buttons hide the popup through CorePopupCreator. The turn-off button also
 * stops shadow projection on the scene's blob shadow projector and saves shadows as off.
 */
using UnityEngine;

public class TurnShadowsOffPopup : CorePopupCreator {
    public InputElement close;
    public InputElement turnOffShadows;

    public tk2dTextMesh largerText;
    public tk2dTextMesh smallerText;

    public DefaultString turnOffShadowsPopupText1;
    public DefaultString turnOffShadowsPopupText2;

    void OnEnable() {
        close.inputAction += CloseBtn;
        turnOffShadows.inputAction += TurnOffShadowsBtn;

        GlobalCameraInputHandler.SetEnabled(false);
    }

    void OnDisable() {
        close.inputAction -= CloseBtn;
        turnOffShadows.inputAction -= TurnOffShadowsBtn;

        GlobalCameraInputHandler.SetEnabled(true);
    }

    protected override void Start() {
        base.Start();

        DontDestroyOnLoad(gameObject);

        // Uses the same TimeJH arguments as PauseMenuPopup; when a tutorial manager exists,
        // TrackWindow.Update does not restore time scale while this popup is open.
        TimeJH.SetTimeScale(0.03f, 0.0000006899999974971f, false);
        AudioListener.volume = 0f;

        MainLevelManager.gamePaused = true;

        largerText.text = (string) turnOffShadowsPopupText1;
        smallerText.text = (string) turnOffShadowsPopupText2;

        largerText.Commit();
        smallerText.Commit();
    }

    public override void OnClose() {
        MainLevelManager.gamePaused = false;

        base.OnClose();
        TimeJH.SetTimeScale(1f);
        AudioListener.volume = 1f;
    }

    void CloseBtn(InputElement element, InputElement.InputAction action, IInput input) {
        if(action == InputElement.InputAction.Select) {
            CorePopupCreator.HidePopup();
        }
    }

    void TurnOffShadowsBtn(InputElement element, InputElement.InputAction action, IInput input) {
        if(action == InputElement.InputAction.Select) {
            CorePopupCreator.HidePopup();
            // Requires an object named Blob Shadow Projector that carries a CarShadowProjector.
            GameObject.Find("Blob Shadow Projector").GetComponent<CarShadowProjector>().SetShadowProjection(false);
            // Stores 0 under the key that OptionsWindow reads, so its label shows Shadows Off
            // afterwards.
            PlayerPrefs.SetInt(PlayerPrefsStrings.enableShadows, 0);
        }
    }
}
