/*
 * First screen of the overlay; its buttons lead to the login view, the register view, a guest
 * account request or a Facebook login. Awake and Start hide the Facebook and guest buttons when
 * the extension turns them off, and spread the welcome text across the intro meshes. The button
 * handlers and the Facebook failure handler are attached in OnEnable and removed in OnDisable.
 */
using ZenroRa;
using UnityEngine;

public class DallenexOverlayWelcomeView : BaseDallenexView
{
    public InputElement loginButton;
    public InputElement registerButton;
    public InputElement guestButton;
    public InputElement facebookButton;

    public tk2dTextMesh[] introText;

    protected override void Awake()
    {
        base.Awake();

        if (!overlay.extension.FacebookEnabled())
        {
            facebookButton.gameObject.SetActive(false);
        }
    }

    private void Start()
    {
        if (!overlay.extension.AllowGuests())
        {
            // Hides the whole parent of the guest button, not just the button.
            guestButton.transform.parent.gameObject.SetActive(false);
        }

        // The welcome text is split on several line-break tokens, one piece per mesh: text with
        // one break and three meshes fills two meshes and hides the third, and any pieces beyond
        // the mesh count are dropped.
        string[] fill =
            overlay.extension.GetWelcomeIntroText().Split(new[] {"\r\n", "/\n", "\n", "\\n"}, System.StringSplitOptions.None);
        for (int i = 0; i < introText.Length; i++)
        {
            if (fill.Length > i)
            {
                introText[i].text = fill[i];
                introText[i].Commit();
            }
            else
            {
                introText[i].gameObject.SetActive(false);
            }
        }
    }

    private void OnEnable()
    {
        facebookButton.inputAction += HandleFacebookButton;
        // Login, register and guest share one handler, which tells them apart by comparing the
        // element.
        loginButton.inputAction += HandleInputAction;
        registerButton.inputAction += HandleInputAction;
        guestButton.inputAction += HandleInputAction;

        FacebookWrapper.OnFacebookFailed += HandleFacebookFail;
    }

    private void HandleInputAction(InputElement element, InputElement.InputAction action, IInput input)
    {
        if (action != InputElement.InputAction.UP)
        {
            return;
        }

        if (element == loginButton)
        {
            overlay.ShowView<DallenexOverlayLoginView>();
        }
        else if (element == registerButton)
        {
            overlay.ShowView<DallenexOverlayRegisterView>();
        }
        else if (element == guestButton)
        {
            overlay.ShowLoader("Creating account..");
            // A RegisterRequest built with no arguments creates the guest account; the loader is
            // hidden whatever the result, and an alert appears only on error.
            client.HandleRequest<RegisterRequest, RegisterRequestResult>(new RegisterRequest(), delegate(RegisterRequest request, RegisterRequestResult result, RequestState state)
                {
                    if (state.result == RequestState.Result.ERROR)
                    {
                        DallenexOverlay.ShowAlert("Account creation failed..");
                    }

                    overlay.HideLoader();
                });
        }
    }

    private void OnDisable()
    {
        facebookButton.inputAction -= HandleFacebookButton;
        loginButton.inputAction -= HandleInputAction;
        registerButton.inputAction -= HandleInputAction;
        guestButton.inputAction -= HandleInputAction;

        FacebookWrapper.OnFacebookFailed -= HandleFacebookFail;
    }

    private void HandleFacebookFail()
    {
        overlay.HideLoader();
        DallenexOverlay.ShowAlert("Facebook connected failed..");
    }

    private void HandleFacebookButton(InputElement element, InputElement.InputAction action, IInput input)
    {
        if (action == InputElement.InputAction.UP)
        {
            // Starts a login when there is no Facebook session; otherwise hands the current
            // session to HandleNewSession.
            if (!FacebookWrapper.IsLoggedIn())
            {
                FacebookWrapper.Login();
            }
            else
            {
                FacebookWrapper.HandleNewSession();
            }
        }
    }
}
