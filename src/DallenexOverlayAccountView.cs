/*
 * Account panel that redirects logged-out users to the welcome view; otherwise it shows the
 * username, with guest-only content and the register button visible only for guests. Releasing
 * logout logs out and shows the welcome view, and releasing register opens the register view.
 */
using UnityEngine;
using ZenroRa;

public class DallenexOverlayAccountView : BaseDallenexView {
    public InputElement logoutButton;
    public GameObject guestOrFacebookContent;
    public tk2dTextMesh usernameText;
    public InputElement registerButton;
        

    public override void Opened() {
        base.Opened();
        if (!client.isLoggedIn) {
            overlay.ShowView<DallenexOverlayWelcomeView>();
            return;
        }
        usernameText.text = client.userManager.localUser.username;
        usernameText.Commit();

        guestOrFacebookContent.SetActive(client.userManager.localUser.isGuest());     
        Debug.Log("----client.userManager.localUser.isGuest():" + client.userManager.localUser.isGuest());
        registerButton.gameObject.SetActive(client.userManager.localUser.isGuest());
    }

    /// <summary>
    /// Both buttons share one handler, which tells them apart by the element passed in; it is bound
    /// only while enabled.
    /// </summary>
    void OnEnable() {
        logoutButton.inputAction += HandleInputAction;
        registerButton.inputAction += HandleInputAction;
    }

    void OnDisable() {
        logoutButton.inputAction -= HandleInputAction;
        registerButton.inputAction -= HandleInputAction;
    }

    void HandleInputAction(InputElement element, InputElement.InputAction action, IInput input) {
        if (action == InputElement.InputAction.UP && element == logoutButton) {
            client.Logout();
            overlay.ShowView<DallenexOverlayWelcomeView>();
        }
        else if (action == InputElement.InputAction.UP && element == registerButton) {
            overlay.ShowView<DallenexOverlayRegisterView>();
        }
    }
}
