/*
 * Handles Android push registration. Init loads a Java plugin class and passes it the sender id,
 * Register asks the plugin to register, and the plugin reports back through OnRegistered, whose
 * token goes to HandleNewToken.
 */
using UnityEngine;

public class GCMNotifications : Notifications
{
	private AndroidJavaClass pluginClass;
	
	public override void Init ()
	{
		base.Init ();
		
		if ( Application.platform == RuntimePlatform.Android )
		{
			this.pluginClass = new AndroidJavaClass( "com.renrorel.gcm.GCM" );
			this.pluginClass.CallStatic( "Init", GameSettings.instance.buildSettings.GCMSenderId );
		}
	}
	public void OnError( string jsonString )
	{
	}
	
	public void OnMessage( string jsonString )
	{
	}
	
	public void OnRegistered( string jsonString )
	{
		// A missing token becomes an empty string, which HandleNewToken ignores.
		JSONWrapper data = new JSONWrapper( jsonString );
		
		this.HandleNewToken( data.GetString( "token", string.Empty ) );
	}

	public void OnUnregistered( string jsonString )
	{
	}
	
	protected override void Register ()
	{
		base.Register ();
		
		if ( Application.platform == RuntimePlatform.Android )
		{
			this.pluginClass.CallStatic( "Register" );
		}
	}
}
