using UnityEngine;
using System;
using System.Collections.Generic;

public class LocalNotifications : StaticScript
{
	private static LocalNotifications instance;
	private static List<NotificationInfo> notifications = new List<LocalNotifications.NotificationInfo>();
	
	private class NotificationInfo
	{
		public string id;
		public string messageBody;
		public JSONWrapper payload;
		public DateTime fireTime;
	}
	
	public static event Action<string, string, JSONWrapper> OnNotification;
	
	public static void Init()
	{
		if ( instance != null )
		{
			return;
		}
		
		instance = (new GameObject( typeof(LocalNotifications).Name )).AddComponent<LocalNotifications>();
	}
	
	private void Update()
	{
		List<NotificationInfo> toRemove = notifications.FindAll( obj => obj.fireTime <= DateTime.Now );
		toRemove.ForEach( obj => notifications.Remove( obj ) );
		
		foreach ( NotificationInfo n in toRemove )
		{
			if ( n.fireTime > DateTime.Now - TimeSpan.FromMinutes( 1 ) )
			{
				// As long as the notification is recent, we'll fire the event.
				if ( OnNotification != null )
				{
					OnNotification( n.id, n.messageBody, n.payload );
				}
			}
		}
	}
	
	protected override void Awake ()
	{
		base.Awake();
		
		OnNewSession();
	}
	
	private void OnNewSession()
	{
		SyncList();
	}
	
	#region lifecycle
	private void OnEnable()
	{
		SessionHandler.onNewSession += OnNewSession;
	}
	
	private void OnDisable()
	{
		SessionHandler.onNewSession -= OnNewSession;
	}
	#endregion
	
	/// <summary>
	/// Adds a notification to the current queue
	/// </summary>
	/// <param name="id">
	/// A particular identifier for this notification, if you want to remove it
	/// later.
	/// </param>
	/// <param name="message">
	/// The message body of the notification.
	/// </param>
	/// <param name="time">
	/// The time this notification should appear.
	/// </param>
	public static void AddNotification( string id, string message, DateTime time )
	{
		AddNotification( id, message, time, null );
	}
	
	public static void AddNotification( string id, string message, DateTime time, JSONWrapper payload )
	{
		if ( notifications.Find( obj => obj.id == id ) == null )
		{
			NotificationInfo info = new NotificationInfo();
			info.id = id;
			info.messageBody = message;
			info.payload = payload;
			info.fireTime = time;
			
			notifications.Add( info );
		}
	}
	
	private static void SyncList()
	{
		
	}
	
	public static void Remove( string id )
	{
		NotificationInfo target = notifications.Find( obj => obj.id == id );
		if ( target != null )
		{
			notifications.Remove( target );
		}
	}
}
