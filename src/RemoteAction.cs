/*
 * Dispatches remote actions raised through RemoteActionManager. The handler component opens a web
 * view, opens an external URL or sends a background authenticated request, depending on the action
 * type. RemoteAction is a type/payload pair read from JSON, and the manager forwards non-null
 * actions to its subscribers.
 */
using UnityEngine;


public class DefaultURLRemoteActionHandler : StaticScript {
	
	void OnEnable(){
		RemoteActionManager.onRemoteAction += HandleRemoteActionManageronRemoteAction;
	}
	
	void HandleRemoteActionManageronRemoteAction(RemoteAction action)
	{
		// Any type other than "web", "external" or "background" is ignored.
		if(action.type == "web"){
			EtceteraAndroid.showWebView(action.payload);
		}else if(action.type == "external"){
			Application.OpenURL(action.payload);
		}else if(action.type == "background"){
			AuthWWW www = new AuthWWW(action.payload, GameSettings.instance.buildSettings.projectKey);
			// The result callback is empty, so the response is not used.
			www.Send( (AuthWWW.Result obj)=>{});
		}
	}
	
	void OnDisable(){
		RemoteActionManager.onRemoteAction -= HandleRemoteActionManageronRemoteAction;
	}
}

[System.Serializable]
public class RemoteAction : IJSONEntity{
	public string type = string.Empty;
	public string payload = string.Empty;

	public override string ToString ()
	{
		return "[RemoteAction( type=" + type+", payload=" + payload + ")]";
	}

	public bool IsValid(){
		// Both fields must be non-empty, and both start empty, so a freshly created action is
		// invalid.
		return type.Length > 0 && payload.Length > 0;
	}

	public void PopulateFromJSON(JSONWrapper json)
	{
		// Keys missing from the JSON leave the current values in place.
		json.Get("type", ref type);
		json.Get("payload", ref payload);
	}
}

public class RemoteActionManager{
	
	public delegate void RemoteActionEvent( RemoteAction action );
	public static event RemoteActionEvent onRemoteAction;
	
	public static void HandleRemoteAction( RemoteAction action ){
		// Null actions are dropped before any subscriber sees them.
		if(action == null) return;
		RaiseRemoteAction(action);
	}
	
	private static void RaiseRemoteAction( RemoteAction action ){
		if(onRemoteAction != null) onRemoteAction( action );
	}
}
