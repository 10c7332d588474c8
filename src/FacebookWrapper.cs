/*
 * Wraps the Facebook SDK as static state shared by the whole game: Init sets up the SDK once with
 * the app id from GameSettings, and Login or an already signed-in session leads to
 * HandleNewSession. That method stores the user id and token, then asks the Graph API for the
 * user's name and email and for the friends list, raising OnUserDataUpdated and
 * OnFacebookFriendsUpdated as each reply is stored. A failed Login or user-details request raises
 * OnFacebookFailed, as does HandleNewSession with no session. Logout clears every stored field and
 * list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// The game's front to the Facebook SDK: sign-in, the signed-in user's details and friends, wall posts.
public static class FacebookWrapper {
	[Serializable]
	public class Friend {
		public string id;
		public string name;
	}

	[Serializable]
	public class Settings {
		public string postToWallText = string.Empty;
	}

	public static Settings settings = new Settings();

	public static string facebookID;
	public static string facebookToken;
	public static string facebookEmail;
	public static string facebookName;

	public static List<string> facebookIDList = new List<string>();
	public static List<Friend> friends = new List<Friend>();

	public static event Action OnUserDataUpdated;
	public static event Action OnFacebookFriendsUpdated;
	public static event Action OnFacebookFailed;

	private static bool initialised;

	public static void Init() {
		// Later calls return at once, so Login can call Init every time.
		if (initialised) return;
		initialised = true;
		// The app id is null when GameSettings or its Facebook build settings are missing.
		string appId = GameSettings.instance == null || GameSettings.instance.buildSettings.facebook == null ? null : GameSettings.instance.buildSettings.facebook.appID;
		FB.Init(appId, delegate() {
			if (FB.IsLoggedIn) HandleNewSession();
		});
	}

	public static bool IsLoggedIn() {
		return FB.IsLoggedIn;
	}

	public static void Login() {
		Init();
		FB.Login("email,publish_actions", delegate(FBResult result) {
			if (result.Error != null || !FB.IsLoggedIn) {
				Failed();
			} else {
				HandleNewSession();
			}
		});
	}

	public static void Logout() {
		if (FB.IsLoggedIn) FB.Logout();
		facebookID = facebookToken = facebookEmail = facebookName = null;
		facebookIDList.Clear();
		friends.Clear();
	}

	// Reads the signed-in user's details, then the friends list.
	public static void HandleNewSession() {
		if (!FB.IsLoggedIn) {
			Failed();
			return;
		}
		facebookID = FB.UserId;
		facebookToken = FB.AccessToken;

		FB.API("/me?fields=id,name,email", delegate(FBResult result) {
			if (result.Error != null) {
				Failed();
				return;
			}
			JSONWrapper json = new JSONWrapper(result.Text);
			json.Get("name", ref facebookName);
			json.Get("email", ref facebookEmail);
			if (OnUserDataUpdated != null) OnUserDataUpdated();
		});

		FB.API("/me/friends", delegate(FBResult result) {
			// A failed friends request is ignored, leaving the previous lists and raising no
			// event.
			if (result.Error != null) return;
			List<JSONWrapper> list = new List<JSONWrapper>();
			new JSONWrapper(result.Text).Get("data", ref list);
			// Both lists are rebuilt together, so facebookIDList holds the friends' ids in the
			// same order.
			friends.Clear();
			facebookIDList.Clear();
			foreach (JSONWrapper item in list) {
				Friend friend = new Friend();
				item.Get("id", ref friend.id);
				item.Get("name", ref friend.name);
				friends.Add(friend);
				facebookIDList.Add(friend.id);
			}
			if (OnFacebookFriendsUpdated != null) OnFacebookFriendsUpdated();
		});
	}

	public static void ShowWallPostDialog() {
		ShowWallPostDialog(string.Empty, settings.postToWallText);
	}

	public static void ShowWallPostDialog(string friendId, string text) {
		FB.Feed(friendId, text, null);
	}

	private static void Failed() {
		if (OnFacebookFailed != null) OnFacebookFailed();
	}
}
