/*
 * Popup offering two free-coin routes. It blocks global camera input while active and restores it
 * when deactivated, and each button hides the popup before opening its external offer.
 */
using System;
using UnityEngine;
using Random = System.Random;

public class FreeCoinsPopup : CorePopupCreator
{
    public InputElement tapjoy;
    public InputElement flurry;
    public DefaultString freeCoinsText;

    public tk2dTextMesh mainText;
    void OnEnable()
    {
        tapjoy.inputAction += TapjoyBtn;
        flurry.inputAction += FlurryBtn;

        // Paired with re-enabling in OnDisable, so input stays blocked exactly as long as the
        // popup is active.
        GlobalCameraInputHandler.SetEnabled(false);
    }

    void OnDisable()
    {
        tapjoy.inputAction -= TapjoyBtn;
        flurry.inputAction -= FlurryBtn;
        
        GlobalCameraInputHandler.SetEnabled(true);
    }

    protected override void Start()
    {
        base.Start();
        DontDestroyOnLoad(gameObject);

        mainText.text = (string)freeCoinsText;

        mainText.Commit();
    }

    public override void OnClose()
    {
        base.OnClose();
        
        // Expects an IapWindow to be open, since the lookup result is used without a null check;
        // it is told that no popup is showing.
        WindowManager.defaultManager.getWindowOfType<IapWindow>().DeclarePopupStatus(false);
    }

    void TapjoyBtn(InputElement element, InputElement.InputAction action, IInput input)
    {
        if (action == InputElement.InputAction.UP)
        {
            print("TapjoyBtn pressed");
            // The popup is hidden before the external offer opens.
            HidePopup();
            PluginManager.OpenTapjoy();
        }
    }

    void FlurryBtn(InputElement element, InputElement.InputAction action, IInput input)
    {
        if (action == InputElement.InputAction.UP)
        {
            print("FlurryBtn pressed");
            HidePopup();
            PluginManager.OpenFlurry();
        }
    }
}
