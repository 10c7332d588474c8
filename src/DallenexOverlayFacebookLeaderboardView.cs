/*
 * Shows a leaderboard of the local user's Facebook friends in an overlay view. When the view opens
 * with a Facebook login and a stored Facebook ID, it requests scores for the wrapper's friend ID
 * list. HandleLeaderboardRequest then builds one cloned row per returned score below the hidden
 * template row and sizes the scroll area to fit. Each row's input element is kept in listening so
 * OnDisable can detach it, and displaying records the users already shown so friends can be
 * matched against them. The Facebook button either logs in or opens a wall post, and its sprite
 * follows the same login check.
 */
using UnityEngine;
using System.Collections.Generic;
using ZenroRa;

public class DallenexOverlayFacebookLeaderboardView : BaseDallenexView {

    public InputElement facebookButton;
    public CameraInputHandler scrollInput;
    public tk2dTextMesh loadingText;
    public GameObject scoreLabel;
    public ScrollArea scrollArea;

    /// <summary>
    /// Users already given a row, in display order; its count also sets the rank of invite rows and
    /// each new row's tween delay.
    /// </summary>
    List<User> displaying = new List<User>(); 
    /// <summary>
    /// Row input elements that have HandleInputAction attached, kept so OnDisable can detach every
    /// one.
    /// </summary>
    List<InputElement> listening = new List<InputElement>(); 
	
	public override void Opened() {
        base.Opened();

        FacebookWrapper.Init();

        scoreLabel.SetActive(false);

        // Counts as connected only when the wrapper reports a login and the local user has a
        // non-empty Facebook ID; otherwise no request is sent and the loading text is shown blank.
        if(FacebookWrapper.IsLoggedIn() && !string.IsNullOrEmpty(client.userManager.localUser.facebookID)) {

            loadingText.gameObject.SetActive(true);

            loadingText.text = "Loading....";
            loadingText.Commit();

            client.HandleRequest<FacebookLeaderboardRequest, FacebookLeaderboardRequestResult>(new FacebookLeaderboardRequest(FacebookWrapper.facebookIDList), HandleLeaderboardRequest);

        } else {

            loadingText.gameObject.SetActive(true);

            loadingText.text = string.Empty;
            loadingText.Commit();
        }

        UpdateFacebookButton();
	}

    void Update() {
        
        // Keeps the scroll input handler at the overlay's position every frame.
        scrollInput.transform.position = overlay.transform.position;
    }

    void OnEnable() {

        // register all these events
        FacebookWrapper.OnFacebookFriendsUpdated += HandleFacebookFriendsUpdated;
        facebookButton.inputAction += HandleFacebookInputAction;
    }

    void OnDisable() {

        // unregister all these events
        FacebookWrapper.OnFacebookFriendsUpdated -= HandleFacebookFriendsUpdated;
        facebookButton.inputAction -= HandleFacebookInputAction;

        // Row handlers are detached after the shared events, and the list is emptied so a later
        // enable starts with no stale entries.
        listening.ForEach(delegate(InputElement inputElement) {
            inputElement.inputAction -= HandleInputAction;
        });
        listening.Clear();
    }

    void HandleFacebookInputAction(InputElement element, InputElement.InputAction action, IInput input) {

        // Only clicks act: when connected this opens the wall post dialog, otherwise it starts a
        // Facebook login.
        if(action == InputElement.InputAction.OnClicked) {

            if(FacebookWrapper.IsLoggedIn() && !string.IsNullOrEmpty(client.userManager.localUser.facebookID)) {

                FacebookWrapper.ShowWallPostDialog();

            } else {

                FacebookWrapper.Login();

            }
        }

    }

    void HandleFacebookFriendsUpdated() {

        if(FacebookWrapper.IsLoggedIn() && !string.IsNullOrEmpty(client.userManager.localUser.facebookID)) {

            // When the friend list changes for a connected user, the overlay is asked to show this
            // view type again; the button sprite is refreshed in either case.
            overlay.ShowView<DallenexOverlayFacebookLeaderboardView>(true);
        }

        UpdateFacebookButton();
    }

    void UpdateFacebookButton() {

        // ATM there is no way to tell if the user has accepted permissions, but it doesnt really matter anyway, as long as the current user is logged in.
        if(FacebookWrapper.IsLoggedIn() && !string.IsNullOrEmpty(client.userManager.localUser.facebookID)) {
            facebookButton.GetComponent<GeekSprite>().SwapSprite(new GeekSpriteReference("DallenexGeekSprites", "FacebookShareButton"));
        } else {
            facebookButton.GetComponent<GeekSprite>().SwapSprite(new GeekSpriteReference("DallenexGeekSprites", "FacebookConnectButton"));
        }
    }

    void HandleLeaderboardRequest(FacebookLeaderboardRequest request, FacebookLeaderboardRequestResult result, RequestState state) {

        // ignore request we are not alive
        if(!isAlive) {
            return;
        }

        scrollArea.ScrollToTop();

        // The "No scores found" text replaces the loading text only when there are neither scores
        // nor friends; otherwise the loading text is hidden.
        if (result.scores.Count == 0 && FacebookWrapper.friends.Count == 0) {
            loadingText.text = "No scores found";
            loadingText.Commit();
        } else {
            loadingText.gameObject.active = false;
        }

        // Rows stack downward from the template's y in steps of 0.25, e.g. template y 0 and three
        // scores give rows at 0, -0.25 and -0.5, leaving y at -0.75.
        float y = scoreLabel.transform.localPosition.y;

        for(int i = 0; i < result.scores.Count; i++) {

            GameObject go = CreateLabel(y);
            go.SetActive(true);
            go.SetActive(true);

            // set user
            LeaderboardLabel label = go.GetComponent<LeaderboardLabel>();
            Score score = result.scores[i];
            // A null score still gets a row and an input handler but no details and no entry in
            // displaying, so the next row reuses the same tween delay.
            if(score != null) {
                label.SetDetails(score);

                displaying.Add(score.user);
            }

            // add input callback
            InputElement inputElement = go.GetComponent<InputElement>();
            inputElement.inputAction += HandleInputAction;
            listening.Add(inputElement);


            y -= 0.25f;
        }

        // add non friends
        for(int i = 0; i < FacebookWrapper.friends.Count; i++) {

            // stop if limit reached
            if(i == 0) {
                break;
            }

            // make sure user isnt alreay added
            if(displaying.Find(delegate(User obj) { return obj.facebookID == FacebookWrapper.friends[i].id; }) != null) {
                continue;
            }

            GameObject go = CreateLabel(y);
            go.SetActive(true);
            go.SetActive(true);

            LeaderboardLabel label = go.GetComponent<LeaderboardLabel>();
            
            // create a fake user
            User user = new User();
            // Invite rows use a user with id -1 and only the friend's Facebook ID; rank continues
            // after the rows already listed, e.g. after three users the invite gets rank 4.
            user.id = -1;
            user.facebookID = FacebookWrapper.friends[i].id;
            label.SetDetails(new Score {
			    user = user,
			    rank = displaying.Count+1
		    });
		    label.facebookID = user.facebookID;

            // override data so we display facebook invite
            label.scoreText.text = "Invite";
            label.scoreText.Commit();

            // add to our list
            displaying.Add(user);

            // add input callback
            InputElement inputElement = go.GetComponent<InputElement>();
            inputElement.inputAction += HandleInputAction;
            listening.Add(inputElement);

		
		    y -= 0.25f;
	    }

        // Content height is the larger of the visible bounds and the span of rows plus 0.1, e.g. y
        // at -0.75 gives 0.85; the content's y is set to minus that height so it extends downward.
        scrollArea.contentExtents.height = Mathf.Max(scrollArea.boundExtents.height, (Mathf.Abs(y) + 0.1f));
        scrollArea.contentExtents.y = -scrollArea.contentExtents.height;
    }

    GameObject CreateLabel(float y) {

        // Clones the hidden template under the same parent, at its x and the given y, with unit
        // scale.
        GameObject go = Instantiate(scoreLabel) as GameObject;
        go.transform.parent = scoreLabel.transform.parent;
	    go.transform.localScale = new Vector3(1, 1, 1);
	    go.transform.localPosition = new Vector3(scoreLabel.transform.localPosition.x, y, 0);
	
        // make it bounce too
	    DMoveTween tween = go.AddComponent<DMoveTween>();
	    
	    tween.easing = DTween.Easing.EASEOUTSINE;
	    
	    // Each row slides up from 10 units below, delayed 0.1 more per user already in displaying,
	    // which staggers the bounce.
	    tween.delay = displaying.Count * 0.1f;
	    tween.moveFromRelative(new Vector3(0, -10, 0));

        return go;
    }

	void HandleInputAction (InputElement element, InputElement.InputAction action, IInput input)
	{
		if(action != InputElement.InputAction.OnClicked) {
		    return;
	    }

        // user not logged in or doesnt have facebook id set
        if(!FacebookWrapper.IsLoggedIn() || string.IsNullOrEmpty(client.userManager.localUser.facebookID)) {
            return;
        }

        LeaderboardLabel label = element.GetComponent<LeaderboardLabel>();

        // make sure user has a facebook id set, otherwise it is not one of our fb friends
        if(!string.IsNullOrEmpty(label.facebookID)) {
            FacebookWrapper.ShowWallPostDialog(label.facebookID, FacebookWrapper.settings.postToWallText);
        }
	}
}
