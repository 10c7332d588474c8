/*
 * Drives the registration form. The submit button and the form's own submit event both run
 * SubmitForm, which checks the four fields, enforces a minimum age and sends the register call; on
 * success it returns to the default view, and on error it shows the server's message. Every frame,
 * LateUpdate eases each field's tick toward white when the field is valid or gray when it is not,
 * and eases the opt-in tick toward black or transparent. Handlers are attached in OnEnable and
 * detached in OnDisable.
 */
using ZenroRa;
using UnityEngine;

public class DallenexOverlayRegisterView : BaseDallenexView
{
    public DallenexUITextField username;
    public DallenexUITextField email;
    public DallenexUITextField password;
    public DallenexUITextField age;

    public DallenexUIForm form;

    public InputElement submitButton;
    public InputElement termsButton;
    public InputElement policyButton;
    public InputElement optInButton;

    public GeekSprite usernameTick;
    public GeekSprite emailTick;
    public GeekSprite passwordTick;
    public GeekSprite ageTick;
    public GeekSprite optInTick;

    public tk2dTextMesh introText;

    /// <summary>
    /// Opt-in starts on, each release on its button flips it, and the value is sent with the
    /// registration.
    /// </summary>
    private bool optIn = true;

    private void OnEnable()
    {
        form.submit += HandleFormSubmit;
        submitButton.inputAction += HandleSubmitButtonInputAction;
        termsButton.inputAction += HandleTermsInputAction;
        policyButton.inputAction += HandleTermsPolicyAction;
        optInButton.inputAction += HandleOptinButtonAction;
    }

    private void HandleOptinButtonAction(InputElement element, InputElement.InputAction action, IInput input)
    {
        if (action == InputElement.InputAction.UP)
        {
            optIn = !optIn;
        }
    }

    private void Start()
    {
        // The intro text comes from the overlay extension and is set once, when the view starts.
        introText.text = overlay.extension.GetRegisterIntroText();
        introText.Commit();
    }

    private void HandleTermsInputAction(InputElement element, InputElement.InputAction action, IInput input)
    {
        if (action == InputElement.InputAction.UP)
        {
        }
    }

    private void HandleTermsPolicyAction(InputElement element, InputElement.InputAction action, IInput input)
    {
        if (action == InputElement.InputAction.UP)
        {
        }
    }

    private void HandleSubmitButtonInputAction(InputElement element, InputElement.InputAction action, IInput input)
    {
        if (action == InputElement.InputAction.UP)
        {
            SubmitForm();
        }
    }

    private void SubmitForm()
    {
        // The && chain stops at the first invalid field, and the else-if chain below validates
        // again in the same order so the alert names that first field: a valid username with an
        // invalid email gives "Enter an email".
        if (username.Validate() && email.Validate() && password.Validate() && age.Validate())
        {
            // The age has to be 13 or more; 12 shows the under-13 alert and sends no request.
            if (int.Parse(age.GetText()) >= 13)
            {
                DallenexClientAPI.instance.Register(username.GetText(), password.GetText(), email.GetText(), optIn,
                                                   int.Parse(age.GetText()),
                                                   delegate(RegisterRequest request, RegisterRequestResult result,
                                                            RequestState state)
                                                       {
                                                           // When isAlive is false the reply is dropped, with
                                                           // no alert and no change of view.
                                                           if (!isAlive)
                                                           {
                                                               return;
                                                           }

                                                           // On error the server's description is shown and the
                                                           // form stays, so the user can correct it.
                                                           if (state.result == RequestState.Result.ERROR)
                                                           {
                                                               DallenexOverlay.ShowAlert(state.error.description);
                                                               return;
                                                           }

                                                           overlay.ShowDefaultView();
                                                       });
            }
            else
            {
                DallenexOverlay.ShowAlert("I'm sorry, you can't register\nif you are under 13.");
            }
        }
        else if (!username.Validate())
        {
            DallenexOverlay.ShowAlert("Enter a username");
        }
        else if (!email.Validate())
        {
            DallenexOverlay.ShowAlert("Enter an email");
        }
        else if (!password.Validate())
        {
            DallenexOverlay.ShowAlert("Enter a password");
        }
        else if (!age.Validate())
        {
            DallenexOverlay.ShowAlert("Enter your age");
        }
    }

    private void HandleFormSubmit()
    {
        SubmitForm();
    }

    private void LateUpdate()
    {
        // Each frame moves the tick color 5% of the way to its target, so it fades over many
        // frames: a gray channel of 0.5 heading to white becomes 0.5 - (0.5 - 1)*0.05 = 0.525. All
        // four corners get the same color.
        Color t = usernameTick.config.colors[0] -
                  (usernameTick.config.colors[0] - (username.Validate() ? Color.white : Color.gray))*0.05f;
        usernameTick.config.colors = new[] {t, t, t, t};
        usernameTick.UpdateColors();

        t = emailTick.config.colors[0] -
            (emailTick.config.colors[0] - (email.Validate() ? Color.white : Color.gray))*0.05f;
        emailTick.config.colors = new[] {t, t, t, t};
        emailTick.UpdateColors();

        t = passwordTick.config.colors[0] -
            (passwordTick.config.colors[0] - (password.Validate() ? Color.white : Color.gray))*0.05f;
        passwordTick.config.colors = new[] {t, t, t, t};
        passwordTick.UpdateColors();

        t = ageTick.config.colors[0] -
            (ageTick.config.colors[0] - (age.Validate() ? Color.white : Color.gray))*0.05f;
        ageTick.config.colors = new[] {t, t, t, t};
        ageTick.UpdateColors();

        // The opt-in tick uses a faster 20% step, fading to black when opted in and to fully
        // transparent white when not.
        t = optInTick.config.colors[0] -
            (optInTick.config.colors[0] - (optIn ? Color.black : new Color(1f, 1f, 1f, 0f)))*0.2f;
        optInTick.config.colors = new[] {t, t, t, t};
        optInTick.UpdateColors();
    }

    private void OnDisable()
    {
        form.submit -= HandleFormSubmit;
        submitButton.inputAction -= HandleSubmitButtonInputAction;
        termsButton.inputAction -= HandleTermsInputAction;
        policyButton.inputAction -= HandleTermsPolicyAction;
        optInButton.inputAction -= HandleOptinButtonAction;
    }
}
