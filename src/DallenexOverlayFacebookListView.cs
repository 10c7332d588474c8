/*
 * Serves as a base overlay view for scrolling Facebook lists: it holds a hidden template row,
 * clones and animates rows into currentList, and removes them again with ClearList. Opened sends a
 * user who is not logged in to the client to the welcome view. Otherwise it calls the virtual
 * HandleFacebookUpdated, which subclasses override to fill the list after the base button refresh.
 * Rows are wired to the virtual HandleInputAction, so subclass overrides receive their clicks, and
 * the Facebook button logs in or opens a wall post depending on facebookReady.
 */
using UnityEngine;
using System.Collections.Generic;
using ZenroRa;

public class DallenexOverlayFacebookListView : BaseDallenexView {

    public tk2dTextMesh loadingText;
    public InputElement facebookButton;

    public GameObject challengeLabel;
    public ScrollArea scrollArea;

    public CameraInputHandler scrollInput;

	/// <summary>
	/// Users shown in the list; cleared along with the rows by ClearList and left for subclasses to
	/// fill.
	/// </summary>
	protected List<User> displaying = new List<User>(); 
	protected List<GameObject> currentList = new List<GameObject>();

    public bool facebookReady {

        get {
            // True only when the wrapper reports a Facebook login and the local user has a
            // non-empty Facebook ID.
            return FacebookWrapper.IsLoggedIn() && !string.IsNullOrEmpty(client.userManager.localUser.facebookID);
        }
    }

	public override void Opened() {
        base.Opened();
        
        challengeLabel.SetActive(false);
        
        FacebookWrapper.Init();

        // make sure the user is logged in
        if(!client.isLoggedIn) {
            overlay.ShowView<DallenexOverlayWelcomeView>();
            return;
        }

        HandleFacebookUpdated();
    }

    protected virtual void OnEnable() {

        // register all these events
        FacebookWrapper.OnFacebookFriendsUpdated += HandleFacebookUpdated;
        FacebookWrapper.OnUserDataUpdated += UpdateFacebookButton;
        facebookButton.inputAction += HandleFacebookInputAction;
    }

    void Update() {

        scrollInput.transform.position = overlay.transform.position;
    }

    protected virtual void OnDisable() {

        // unregister all these events
        FacebookWrapper.OnFacebookFriendsUpdated -= HandleFacebookUpdated;
        FacebookWrapper.OnUserDataUpdated -= UpdateFacebookButton;
        facebookButton.inputAction -= HandleFacebookInputAction;
    }

    void HandleFacebookInputAction(InputElement element, InputElement.InputAction action, IInput input) {

        if(action == InputElement.InputAction.OnClicked) {

            if(facebookReady) {
                FacebookWrapper.ShowWallPostDialog();
            } else {
                FacebookWrapper.Login();
            }
        }

    }

    protected virtual void ClearList() {

        // destroy old items
        foreach(GameObject item in currentList) {

            // Each row's child input element is detached before the row is destroyed, matching the
            // attach in CreateAndAnimate.
            item.GetComponentInChildren<InputElement>().inputAction -= HandleInputAction;

            Destroy(item);
        }

        currentList.Clear();
        displaying.Clear();

        scrollArea.ScrollToTop();
    }

    // override to handle input
    protected virtual void HandleInputAction(InputElement element, InputElement.InputAction action, IInput input) {

    }

    // override to update
    protected virtual void HandleFacebookUpdated() {
        UpdateFacebookButton();
    }

    protected GameObject CreateAndAnimate() {

        GameObject go = Instantiate(challengeLabel) as GameObject;
        go.SetActive(true);
        go.SetActive(true);
        go.transform.parent = challengeLabel.transform.parent;
        go.transform.localScale = new Vector3(1, 1, 1);
        // Rows are placed 0.25 apart by current count, e.g. the fourth row (count 3) goes 0.75
        // below the template and gets a 0.3 tween delay.
        go.transform.localPosition = new Vector3(challengeLabel.transform.localPosition.x, (challengeLabel.transform.localPosition.y + -currentList.Count * 0.25f), 0);

	    // make it bounce
	    DMoveTween tween = go.AddComponent<DMoveTween>();
	
	    tween.easing = DTween.Easing.EASEOUTSINE;
	    
	    tween.delay = currentList.Count * 0.1f;
	    tween.moveFromRelative(new Vector3(0, -10, 0));

        // Attaching here and adding the row to currentList is what lets ClearList find and detach
        // the handler later.
        go.GetComponentInChildren<InputElement>().inputAction += HandleInputAction;

        currentList.Add(go);

        // Content height is recomputed after each add as rows times 0.25 plus 0.1, never less than
        // the visible bounds, and extends downward from a y of minus that height.
        scrollArea.contentExtents.height = Mathf.Max(scrollArea.boundExtents.height, (currentList.Count * 0.25f) + 0.1f);
        scrollArea.contentExtents.y = -scrollArea.contentExtents.height;

        return go;
    }

    void UpdateFacebookButton() {
        
        // ATM there is no way to tell if the user has accepted permissions, but it doesnt really matter anyway, as long as the current user is logged in.
        if (facebookReady) {
            facebookButton.GetComponent<GeekSprite>().SwapSprite(new GeekSpriteReference("DallenexGeekSprites", "FacebookShareButton"));
        } else {
            facebookButton.GetComponent<GeekSprite>().SwapSprite(new GeekSpriteReference("DallenexGeekSprites", "FacebookConnectButton"));
        }
    }

    public string loaderText {

        set {

            loadingText.text = value;
            loadingText.Commit();

            // An empty string hides the loading text entirely; any other value shows it.
            loadingText.gameObject.SetActive(value != string.Empty);
        }
    }
    
}
