/*
 * Handles sign-in: the submit button validates both fields, shows the overlay loader and calls the
 * client's login, while the register and forgotten password buttons switch to those views. Only
 * failures are reported here, as an alert with the server's error text. LateUpdate fades each
 * field's tick sprite toward white or gray to show whether that field currently validates.
 */
using UnityEngine;
using ZenroRa;

public class DallenexOverlayLoginView : BaseDallenexView {
    
    public DallenexUITextField username;
    public DallenexUITextField password;
    public InputElement submitButton;
    public InputElement registerButton;
    public InputElement forgottenPasswordButton;

    public GeekSprite usernameTick;
    public GeekSprite passwordTick;

    void OnEnable() {
        
        submitButton.inputAction += HandleSubmitButtonInputAction;
        registerButton.inputAction += HandleRegisterButtonInputAction;
        forgottenPasswordButton.inputAction += HandleForgottenPasswordButtonInputAction;
    }

    void HandleForgottenPasswordButtonInputAction (InputElement element, InputElement.InputAction action, IInput input) {
        if(action == InputElement.InputAction.OnClicked) {
            overlay.ShowView<DallenexOverlayForgottenPasswordView>();
        }
    }

    void HandleRegisterButtonInputAction (InputElement element, InputElement.InputAction action, IInput input) {
        if(action == InputElement.InputAction.OnClicked) {
            overlay.ShowView<DallenexOverlayRegisterView>();
        }
    }

    void HandleSubmitButtonInputAction(InputElement element, InputElement.InputAction action, IInput input) {
        if(action == InputElement.InputAction.OnClicked) {

            if(username.Validate() && password.Validate()) {

                overlay.ShowLoader("Logging in..");

                client.Login(username.GetText(), password.GetText(), delegate(LoginRequest request, LoginRequestResult result, ZenroRa.RequestState state) {
                                
                    // The loader is hidden before the alive check, so it never stays up after the
                    // view has gone.
                    overlay.HideLoader();

                    // ignore request we are not alive
                    if(!isAlive) {
                        return;
                    }

                    if(state.result == ZenroRa.RequestState.Result.ERROR) {

                        DallenexOverlay.ShowAlert(state.error.description);
                    
                    }

                });
                
            } else if(!username.Validate()) {

                DallenexOverlay.ShowAlert("Enter your username");
        
            } else if(!password.Validate()) {

                DallenexOverlay.ShowAlert("Enter your password");
            }
        }
    }

    void LateUpdate() {

        // Each tick moves 5% of the remaining distance per frame toward white when valid or gray
        // when not, so it fades rather than snaps; the same colour is set on all four corners.
        var usernameColor = usernameTick.config.colors[0] - ((usernameTick.config.colors[0] - (username.Validate() ? Color.white : Color.gray)) * 0.05f);
        usernameTick.config.colors = new[] { usernameColor, usernameColor, usernameColor, usernameColor };
        usernameTick.UpdateColors();

        var passwordColor = passwordTick.config.colors[0] - ((passwordTick.config.colors[0] - (password.Validate() ? Color.white : Color.gray)) * 0.05f);
        passwordTick.config.colors = new[] { passwordColor, passwordColor, passwordColor, passwordColor };
        passwordTick.UpdateColors();
    }

    void OnDisable() {
        
        submitButton.inputAction -= HandleSubmitButtonInputAction;
        registerButton.inputAction -= HandleRegisterButtonInputAction;
        forgottenPasswordButton.inputAction -= HandleForgottenPasswordButtonInputAction;
    }

}
