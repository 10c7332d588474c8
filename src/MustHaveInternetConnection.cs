/*
 * A popup that shows a configured DefaultString message and disables global camera input while it
 * is enabled. On start it persists across scenes and hides the black loading screen. Its close
 * button hides the popup through the static CorePopupCreator.HidePopup.
 */
using UnityEngine;

public class MustHaveInternetConnection : CorePopupCreator {
    public InputElement closeBtn;
    public DefaultString mustHaveInternetText;
    public tk2dTextMesh mainText;

    void OnEnable() {
        closeBtn.inputAction += CloseBtn;

        GlobalCameraInputHandler.SetEnabled(false);
    }

    void OnDisable() {
        closeBtn.inputAction -= CloseBtn;

        GlobalCameraInputHandler.SetEnabled(true);
    }

    protected override void Start() {
        base.Start();

        DontDestroyOnLoad(gameObject);
        
        TrackSelectGuiManager.ShowBlackLoadingDallenexOpponentScreen(false);

        mainText.text = (string) mustHaveInternetText;
        mainText.Commit();
    }

    public override void OnClose() {
        base.OnClose();
    }

    void CloseBtn(InputElement element, InputElement.InputAction action, IInput input) {
        if(action == InputElement.InputAction.Select) {
            CorePopupCreator.HidePopup();
        }
    }
}
