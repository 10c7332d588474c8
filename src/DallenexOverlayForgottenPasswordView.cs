/*
 * Lets a user request a password reset email: the submit button validates the email field, shows
 * the overlay loader and sends a forgotten password request, and the login button switches back to
 * the login view. Button handlers are attached in OnEnable and detached in OnDisable.
 */
using UnityEngine;
using ZenroRa;

public class DallenexOverlayForgottenPasswordView : BaseDallenexView {

    public DallenexUITextField email;
    public InputElement submitButton;
    public InputElement loginButton;

    public GeekSprite emailTick;

    void OnEnable() {
        
        submitButton.inputAction += HandleSubmitButtonInputAction;
        loginButton.inputAction += HandleLoginButtonInputAction;
    }

    void HandleLoginButtonInputAction (InputElement element, InputElement.InputAction action, IInput input) {
        if(action == InputElement.InputAction.OnClicked) {
            overlay.ShowView<DallenexOverlayLoginView>();
        }
    }

    private void HandleSubmitButtonInputAction(InputElement element, InputElement.InputAction action, IInput input) {
        if (action == InputElement.InputAction.OnClicked) {

            if (email.Validate()) {

                overlay.ShowLoader("Requesting..");

                client.HandleRequest<ForgottenPasswordRequest, ForgottenPasswordRequestResult>(new ForgottenPasswordRequest(email.GetText()), delegate(ForgottenPasswordRequest request, ForgottenPasswordRequestResult result, ZenroRa.RequestState state) {

                    // The loader is hidden before the alive check, so it is removed even when the
                    // view has gone; alerts appear only for a live view, showing the server's
                    // error description or a success message.
                    overlay.HideLoader();

                    // ignore request we are not alive
                    if (!isAlive) {
                        return;
                    }

                    if (state.result == ZenroRa.RequestState.Result.ERROR) {

                        DallenexOverlay.ShowAlert(state.error.description);

                    } else {

                        DallenexOverlay.ShowAlert("Email sent!");
                    }

                });

            } else if (!email.Validate()) {

                DallenexOverlay.ShowAlert("Enter your email");
            }
        }
    }

    void LateUpdate() {

        // Each frame the tick colour moves 5% of the way toward white when the email is valid, or
        // toward gray when it is not, e.g. a channel at 0.5 heading for white becomes 0.525; all
        // four corner colours get the same value.
        var emailColor = emailTick.config.colors[0] - ((emailTick.config.colors[0] - (email.Validate() ? Color.white : Color.gray)) * 0.05f);
        emailTick.config.colors = new[] { emailColor, emailColor, emailColor, emailColor };
        emailTick.UpdateColors();
    }

    void OnDisable() {
        
        submitButton.inputAction -= HandleSubmitButtonInputAction;
        loginButton.inputAction -= HandleLoginButtonInputAction;
    }
}
