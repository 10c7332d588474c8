/*
 * Lists challenge ghosts fetched from the server. Opened hides the template label, redirects
 * logged-out users, shows a loading message and sends a ghost request. The callback clones the
 * template once per ghost, stacks the clones downward with a staggered slide-in, and sizes the
 * scroll area to fit. Clicking a label starts its ghost through the extension.
 */
using UnityEngine;
using ZenroRa;

public class DallenexOverlayChallengeView : BaseDallenexView {
    public GameObject challengeLabel;
    public CameraInputHandler scrollInput;
    public ScrollArea scrollArea;
    public tk2dTextMesh loadingText;

    void OnEnable() {
    }

    /// <summary>
    /// Keeps the scroll input handler aligned with the overlay as the container slides.
    /// </summary>
    void Update() {
        scrollInput.transform.position = overlay.transform.position;
    }

    void OnDisable() {
    }

    public override void Opened() {
        base.Opened();
        challengeLabel.SetActive(false);
        if (!client.isLoggedIn) {
            overlay.ShowView<DallenexOverlayWelcomeView>();
            return;
        }
        loadingText.gameObject.SetActive(true);
        loadingText.text = "Loading....";
        loadingText.Commit();

        client.HandleRequest<GhostRequest, GhostRequestResult>(new GhostRequest(8, overlay.extension.GetWorldChallengeRating(), 100), HandleGhostRequest);
    }

    private void HandleGhostRequest(GhostRequest request, GhostRequestResult result, RequestState state) {
        // isAlive is false once Closed has run, so a response arriving after the view was
        // destroyed is dropped.
        if (!isAlive)
            return;
        if (result.ghosts.Count == 0) {
            loadingText.text = "No challenges found";
            loadingText.Commit();
        }
        else {
            loadingText.gameObject.SetActive(false);
        }

        // Labels start at the template's y and step down 0.25, each delayed 0.1 s more than the
        // last: three ghosts sit at 0, -0.25 and -0.5, leaving yPos at -0.75.
        float yPos = challengeLabel.transform.localPosition.y;
        for (int i = 0; i < result.ghosts.Count; i++) {
            GameObject obj = Instantiate(challengeLabel) as GameObject;
            obj.SetActive(true);
            obj.SetActive(true);
            obj.transform.parent = challengeLabel.transform.parent;
            obj.transform.localScale = new Vector3(1, 1, 1);
            obj.transform.localPosition = new Vector3(challengeLabel.transform.localPosition.x, yPos, challengeLabel.transform.localPosition.z);

            DMoveTween mover = obj.AddComponent<DMoveTween>();
            mover.easing = DTween.Easing.EASEOUTSINE;
            mover.delay = i * 0.1f;
            mover.moveFromRelative(new Vector3(0, -10, 0));

            ChallengeLabel label = obj.GetComponent<ChallengeLabel>();
            label.SetDetails(result.ghosts[i], overlay.extension.GhostReward(result.ghosts[i]));
            yPos -= 0.25f;
            obj.GetComponentInChildren<InputElement>().inputAction += HandleInputAction;
        }
        // Content is at least as tall as the visible bounds, and with yPos at -0.75 it needs 0.85;
        // a negative y makes it extend downward from the top.
        scrollArea.contentExtents.height = Mathf.Max(scrollArea.boundExtents.height, Mathf.Abs(yPos) + 0.1f);
        scrollArea.contentExtents.y = -scrollArea.contentExtents.height;
    }

    private void HandleInputAction(InputElement element, InputElement.InputAction action, IInput input) {
        // Only a release that counts as a click starts a ghost, so drags through the scroll area
        // are ignored.
        if (action != InputElement.InputAction.UP || !input.IsConsideredClick()) {
            return;
        }
        ChallengeLabel label = element.GetComponent<ChallengeLabel>();
        overlay.extension.PlayGhost(label.ghost);
    }
}
