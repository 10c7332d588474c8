/*
 * Base for push-notification registration. The static instance is created on first use of the
 * class as a GameObject carrying a GCMNotifications component. Registration runs on Start and on
 * every new session. A subclass that receives a token passes it to HandleNewToken, which raises
 * OnNewToken and posts the token to a server.
 */
using System;
using System.Collections;
using UnityEngine;

public class Notifications : StaticScript
{
	public static Notifications instance = (new GameObject()).AddComponent<GCMNotifications>();
	
	public static event Action<string, string, JSONWrapper> OnNotification;
	
	public static event Action<string> OnNewToken;
	
	public static bool useExternalReceiptValidation = false;
	
	public static bool useLocalDuplicateValidation = false;
	protected DefaultedPlayerPrefString deviceToken = new DefaultedPlayerPrefString( "deviceToken", string.Empty );

	public static string GetToken()
	{
		return instance.deviceToken.current;
	}
	
	public virtual void Init()
	{
		
	}

	protected override void Awake ()
	{
		base.Awake ();
		
		this.gameObject.name = this.GetType().Name;
	}
	
	private void OnDestroy()
	{
		instance = null;
	}
	#region lifecycle
	private void OnEnable()
	{
		SessionHandler.onNewSession += Register;
	}
	
	private void OnDisable()
	{
		SessionHandler.onNewSession -= Register;
	}
	#endregion
	
	private void Start()
	{
		// start registering
		Register();
	}
	
	protected void RaiseNotificationEvent(string id, string body, JSONWrapper payload)
	{
		if ( OnNotification != null )
		{
			OnNotification( id, body, payload );
		}
	}
	
	/// <summary>
	/// A null or empty token stops here, so neither the event nor the upload happens.
	/// </summary>
	protected void HandleNewToken( string token )
	{
		if ( string.IsNullOrEmpty ( token ) )
		{
			return;
		}
		
		// otherwise use it
		if ( OnNewToken != null )
		{
			OnNewToken( token );
		}

		StartCoroutine( SendToken( token ) );
	}
	
	/// <summary>
	/// Wraps the form in AuthWWWForm to add the token and the project key, sends it, and waits for
	/// the reply without reading it.
	/// </summary>
	private IEnumerator SendToken( string token )
	{
		
		WWWForm form = new WWWForm();
		AuthWWWForm authForm = new AuthWWWForm( form );
		authForm.Add( "token", token );
		authForm.AddAuthKey( GameSettings.instance.buildSettings.projectKey );
		
		WWW www = new WWW( "http://notification.example", form );
		
		yield return www;
	}
	
	protected virtual void Register()
	{
		// in programs that inherit from this one, this should get overridden.
	}
}
