using UnityEngine;
using System;
using System.Collections.Generic;
using ZenroRa;

public class DallenexOverlayFacebookView : DallenexOverlayFacebookListView {

	public List<Ghost> ghosts = new List<Ghost>(); 

    protected override void HandleFacebookUpdated() {
        base.HandleFacebookUpdated();

        // right now we can only handle loading facebook friends if we are logged in
        if(!facebookReady) {
            loaderText = string.Empty;
            return;
        }

        ClearList();

        loaderText = "Loading..";

        client.HandleRequest<FacebookGhostRequest, FacebookGhostRequestResult>(new FacebookGhostRequest(FacebookWrapper.facebookIDList), HandleFacebookGhostRequest);
    }

	void HandleFacebookGhostRequest (FacebookGhostRequest request, FacebookGhostRequestResult result, RequestState state) {
		
		// ignore request we are not alive
        if(!isAlive) {
            return;
        }

        ClearList();

        // add ghost friends
        for(int i = 0; i < result.ghosts.Count + FacebookWrapper.friends.Count; i++) {
        
		    // stop if limit reached
		    if(i == 100) {
			    break;
		    }

		    // make sure user isnt already added
            if(i >= result.ghosts.Count && displaying.Find(delegate(User obj) { return obj.facebookID == FacebookWrapper.friends[i - result.ghosts.Count].id; }) != null) {
                continue;
            }

            GameObject go = CreateAndAnimate();
	
            ChallengeLabel label = go.GetComponent<ChallengeLabel>();

            if(i < result.ghosts.Count) {

                // friend with score
                Ghost ghost = result.ghosts[i];
                label.SetDetails(ghost, ghost.user.id == client.userManager.localUser.id ? "You" : overlay.extension.GhostReward(ghost));
                displaying.Add(ghost.user);

            } else {

                // create a fake user
                User user = new User();
                user.id = -1;
                user.facebookID = FacebookWrapper.friends[i - result.ghosts.Count].id;

                // create fake ghost
                Ghost ghost = new Ghost();
                ghost.user = user;
                label.SetDetails(ghost, "Invite");

                label.facebookId = FacebookWrapper.friends[i - result.ghosts.Count].id;
            }


        }

        loaderText = string.Empty;
    }
    
    protected override void HandleInputAction (InputElement element, InputElement.InputAction action, IInput input)
	{
		if(action != InputElement.InputAction.OnClicked || !input.IsConsideredClick()) {
		    return;
	    }
	    
	    ChallengeLabel label = element.GetComponent<ChallengeLabel>();

        // make sure we dont challenge ourself
        if(label != null && label.ghost.user.id == client.userManager.localUser.id) {
            return;
        }

	    // we have a ghost
	    if(label != null && label.ghost.id != -1) {

            overlay.extension.PlayGhost(label.ghost);

        // we need to recommend this friend
	    } else if(label != null) {

            FacebookWrapper.ShowWallPostDialog(label.facebookId, FacebookWrapper.settings.postToWallText);
        } 
	}
}
