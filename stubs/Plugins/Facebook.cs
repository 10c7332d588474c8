// Stand-in of the Facebook SDK under FacebookWrapper, for running the game without Facebook: a plain
// stand-in of a sign-in service that refuses to sign in. Nobody is ever logged in, so Graph API calls
// and feed dialogs answer with an error; what a device would show is printed.
using System;
using UnityEngine;

public class FBResult {
	public readonly string Text;
	public readonly string Error;

	public FBResult(string text, string error) {
		Text = text;
		Error = error;
	}
}

public static class FB {
	public static bool IsLoggedIn { get { return false; } }
	public static string UserId { get { return string.Empty; } }
	public static string AccessToken { get { return string.Empty; } }

	public static void Init(string appId, Action onInitComplete) {
		if (onInitComplete != null) onInitComplete();
	}

	public static void Login(string scope, Action<FBResult> callback) {
		Debug.Log("[Facebook stand-in] sign-in refused (scope: " + scope + ")");
		if (callback != null) callback(new FBResult(null, "Facebook sign-in is not available"));
	}

	public static void Logout() {}

	public static void API(string query, Action<FBResult> callback) {
		if (callback != null) callback(new FBResult(null, "Not logged in: " + query));
	}

	public static void Feed(string toId, string description, Action<FBResult> callback) {
		Debug.Log("[Facebook stand-in] feed dialog to '" + toId + "': " + description);
		if (callback != null) callback(new FBResult(null, "Not logged in"));
	}
}
