/*
 * Tracks play sessions and device identifiers. A persistent SessionHandler object watches
 * application pause: resuming after more than MIN_TIME seconds starts a new session, regenerates
 * sessionId and raises onNewSession. Client and session ids are created on first read and kept in
 * PlayerPrefs. Alerts reads sessionAge to hold back repeat alerts early in a session.
 */
using System;

using UnityEngine;

public class SessionHandler : StaticScript
{
	/// <summary>
	/// Seconds an app must stay paused before resuming counts as a new session.
	/// </summary>
	public const double MIN_TIME = 180;

	public static event Action onNewSession;

	private static SessionHandler instance = null;
	private static string duid = null;

	/// <summary>
	/// Set at type load, at each pause and at each new session, so sessionAge counts from the most
	/// recent of these.
	/// </summary>
	private static DateTime lastPauseTime = DateTime.Now;
	
	/// <summary>
	/// Cached after the first non-empty read so SystemInfo is queried once.
	/// </summary>
	public static string GetDeviceIdentifier()
	{
		if (!string.IsNullOrEmpty(SessionHandler.duid))
			return SessionHandler.duid;
		SessionHandler.duid = SystemInfo.deviceUniqueIdentifier;
		return SessionHandler.duid;
	}
	public static string androidDeviceId
	{
		get
		{
			if (Application.platform == RuntimePlatform.Android)
			{
				//Instantiate the Android Java Plugin class
				using (var trackingClass = new AndroidJavaClass("com.renrorel.tracking.Tracking"))
					return trackingClass.CallStatic<string>("GetIMEI");
			}
			return null;
		}
	}

	/// <summary>
	/// Returns null off Android. The value is reduced to letters and digits, then joined in pairs
	/// with colons; for example "aa-bb-cc" becomes "aabbcc" and then "aa:bb:cc". With an odd length
	/// the last character is dropped.
	/// </summary>
	public static string MACAddress
	{
		get
		{
			string _result = null;
			if (Application.platform == RuntimePlatform.Android)
			{
				//Instantiate the Android Java Plugin class
				using (var trackingClass = new AndroidJavaClass("com.renrorel.tracking.Tracking"))
					_result = trackingClass.CallStatic<string>("GetMACAddress");
			}

			if(!string.IsNullOrEmpty(_result))
			{
				// Strip out all characters other than hex values
				_result = System.Text.RegularExpressions.Regex.Replace(_result,"[^a-zA-Z0-9]",string.Empty);

				// Add the :
				string newString = string.Empty;
				for(int pos = 0;  pos < _result.Length -1; pos+=2)
				{
					newString +=(string.IsNullOrEmpty(newString) ? string.Empty : ":") + _result.Substring(pos,2);
				}

				_result = newString;
			}

			return _result;
		}
	}

	/// <summary>
	/// Generated as 64 characters on first read and saved, so it stays fixed for this install
	/// unless PlayerPrefs are cleared.
	/// </summary>
	public static string clientId
	{
		get
		{
			string _result = PlayerPrefs.GetString("TrackingClient",string.Empty);
			if (string.IsNullOrEmpty(_result))
			{
				_result = clientId = GenerateNewKey(64);
			}

			return _result;
		}
		set
		{
			PlayerPrefs.SetString("TrackingClient", value);
			PlayerPrefs.Save();
		}
	}
	
	public static string sessionId
	{
		get{
			string _result = PlayerPrefs.GetString("TrackingSession",string.Empty);
			if (string.IsNullOrEmpty(_result))
			{
				_result = sessionId = GenerateNewKey(32);
			}

			return _result;
		}
		set{
			PlayerPrefs.SetString("TrackingSession",value);
			PlayerPrefs.Save();
		}
	}

	public static void Init()
	{
		if (!instance)
		{
			instance = new GameObject("SessionHandler").AddComponent<SessionHandler>();
		}
	}

	/// <summary>
	/// Concatenates two 32-character MD5 hex strings of time, device, language and random values,
	/// so length may be at most 64; Substring throws beyond that.
	/// </summary>
	private static string GenerateNewKey(int length)
	{
		string key = (SystemInfo.deviceName + Time.time.ToString() + UnityEngine.Random.value.ToString()).MD5() +
					(DateTime.Now.ToString() + Application.systemLanguage.ToString() + UnityEngine.Random.value.ToString()).MD5();

		return key.Substring(0, length);
	}
	
	public static double sessionAge
	{
		get
		{
			return (DateTime.Now - lastPauseTime).TotalSeconds;
		}
	}
	
	void OnDestroy()
	{
		instance = null;
	}

	void StartNewSession()
	{
		lastPauseTime = DateTime.Now;
		sessionId = GenerateNewKey(32);

		if(onNewSession != null)
			onNewSession();

		PlayerPrefs.Save();
	}
	void OnApplicationPause(bool pause)
	{
		// On resume lastPauseTime still holds the pause moment, so sessionAge here equals how long
		// the app was paused.
		if (pause)
		{
			lastPauseTime = DateTime.Now;
		}
		else
		{
			if (sessionAge > MIN_TIME)
			{
				StartNewSession();
			}
		}
	}
}
