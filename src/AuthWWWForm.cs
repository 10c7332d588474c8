/*
 * Collects request fields into a WWWForm and, at the same time, into a key-sorted dictionary. The
 * constructor fills in standard device, build and session fields, and callers can then add more.
 * AddAuthKey hashes the sorted pairs together with a secret and stores the result as a "key"
 * field, so it must be called after every other field has been added. ConvertToJSON writes the
 * same sorted pairs out as a flat JSON object.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AuthWWWForm : IJSONEncodable
{
	private WWWForm form;
	
	public AuthWWWForm(WWWForm form)
	{
		this.form = form;
		
		Populate();
	}
	
	/// <summary>
	/// Keys are kept in the default string comparer's order, and the hash in AddAuthKey depends on
	/// that order.
	/// </summary>
	readonly SortedDictionary<string, string> sorted = new SortedDictionary<string, string>();
	
	private static string _duid = string.Empty;
	public static string duid {
		get {
			if(string.IsNullOrEmpty(_duid))
				_duid = SystemInfo.deviceUniqueIdentifier;
			return _duid;
		}
	}

	public string Get(string key)
	{
		return sorted[key];
	}

	public void Add(string key, float v)
	{
		Add(key, v.ToString());
	}
	
	public void Add(string key, int v)
	{
		Add(key, v.ToString());
	}

	public void Add(string key, double v)
	{
		Add(key, v.ToString());
	}

	public void Add(string key, bool v)
	{
		Add(key, v ? "1" : "0");
	}

	/// <summary>
	/// A null value is dropped. A repeated key overwrites the dictionary entry, but the form still
	/// receives another field for it.
	/// </summary>
	public void Add(string key, string v)
	{
		if (v == null)
			return;
		if (sorted.ContainsKey(key))
			sorted[key] = v;
		else
			sorted.Add(key, v);
		
		form.AddField(key, v);
	}
	
	public void Populate()
	{
		Add("timeStamp", DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss"));
		
		Add("project", GameSettings.instance.buildSettings.gameName);
		Add("device", SystemInfo.deviceModel);
		Add("platform", Application.platform.ToString());
		Add("androiddeviceid", SessionHandler.androidDeviceId);
		Add("version", GameSettings.instance.buildSettings.version);
		Add("bundle", GameSettings.instance.buildSettings.bundleVersion.ToString());
		Add("duid", SessionHandler.GetDeviceIdentifier());
		Add("client", SessionHandler.clientId);
		Add("session", SessionHandler.sessionId);
		Add("connection", Application.internetReachability.ToString());
		Add("macaddress", SessionHandler.MACAddress);
		Add("os", SystemInfo.operatingSystem);
	}

	/// <summary>
	/// For example, the pairs a=1 and b=2 with the secret s hash "a1b2s". Any existing "key" entry
	/// is skipped, so calling this again gives the same hash.
	/// </summary>
	public void AddAuthKey(string secret)
	{
		string concat = string.Empty;
		
		foreach(KeyValuePair<string, string> pair in sorted)
		{
			if(pair.Key != "key")
				concat += pair.Key + pair.Value;
		}
		
		concat += secret;
		
		Add("key", concat.MD5());
	}
	
	#region IJSONEncodable implementation
	public string ConvertToJSON()
	{
		string combined = string.Empty;
		
		foreach(KeyValuePair<string, string> pair in sorted)
			combined += (string.IsNullOrEmpty(combined) ? string.Empty : ",") + string.Format("\"{0}\":\"{1}\"", pair.Key, pair.Value.Replace("\"", "\\\""));	
		
		return "{" + combined + "}";
	}
	#endregion
}
