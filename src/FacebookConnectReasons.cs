/*
 * Shows the Facebook intro container while Facebook is not ready and hides it once it is. Update
 * polls readiness every frame and rebuilds only when it differs from the last stored value.
 */
using ZenroRa;
using UnityEngine;

public class FacebookConnectReasons : MonoBehaviour
{
    public tk2dTextMesh[] introText;

    public GameObject container;

    public bool facebookReady
    {
        // Ready means a Facebook session exists and the local user has a non-empty Facebook ID.
        get { return FacebookWrapper.IsLoggedIn() && !string.IsNullOrEmpty(DallenexClientAPI.instance.userManager.localUser.facebookID); }
    }

    private bool state;

    private void Update()
    {
        if (facebookReady == state)
        {
            return;
        }

        UpdateState();
    }

    private void Start()
    {
        UpdateState();
    }

    private void UpdateState()
    {
        state = facebookReady;

        string[] fill =
            DallenexOverlay.instance.extension.GetFacebookIntroText().Split(new[] { "\r\n", "/\n", "\n", "\\n" }, System.StringSplitOptions.None);
        for (int i = 0; i < introText.Length; i++)
        {
            if (fill.Length > i)
            {
                // Meshes are activated again because an earlier pass may have hidden them.
                introText[i].gameObject.SetActive(true);
                introText[i].text = fill[i];
                introText[i].Commit();
            }
            else
            {
                introText[i].gameObject.SetActive(false);
            }
        }

        container.SetActive(!state);
    }
}
