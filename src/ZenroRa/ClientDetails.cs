/*
 * Persists the last username and the session key in PlayerPrefs and exposes the session handler's
 * client id as guid. Getters always read PlayerPrefs and return an empty string when a key is
 * unset, while setters write both PlayerPrefs and the matching public field.
 */
using System;
using UnityEngine;

namespace ZenroRa
{
	
	[Serializable]
	public class ClientDetails {

		public string lastKnownUsername
		{
			get
			{
				return PlayerPrefs.GetString("DallenexUsername", string.Empty);
			}
			set
			{
				_lastKnownUsername = value;
				PlayerPrefs.SetString("DallenexUsername", value);
			}
		}
		
		public string sessionKey
		{
			get
			{
				return PlayerPrefs.GetString("DallenexSession", string.Empty);
			}
			set
			{
				_sessionKey = value;
				PlayerPrefs.SetString("DallenexSession", value);
			}
		}
		
		public string guid 
		{
			get
			{
				return SessionHandler.clientId;
			}
		}
		
		public string _lastKnownUsername;
		public string _sessionKey;
		public string _guid;
		
		public
		ClientDetails() {
			
			PlayerPrefs.Save();
		}
	}

}
