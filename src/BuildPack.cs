/*
 * Serializable per-app build settings: identifiers, version numbers and the keys for third-party
 * services, several of them kept separately per store or platform. The unsuffixed tapjoy,
 * chartboost, flurry, sponsorPay and vungle properties return the Android entry, and
 * GameSettings.Init checks those to decide which handlers to start. The small settings classes
 * only hold keys, and those with IsValid report whether their required keys are non-empty.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class BuildPack{
	public string gameName;
	public string name; //The final name used for the application
	public string version;
	public int bundleVersion;
	public string GCMSenderId;

	public string androidPublicKey;

	public string projectKey;

	public string ouyaDevId;

	public PlayhavenSettings playhaven;
	public UrbanAirShipSettings urbanAirship;

	public TapJoySettings tapjoyAndroid;
	public TapJoySettings tapjoyAmazon;
	public TapJoySettings tapjoyIOS;
	//default tapjoy bindings to android for backwards compatibility
	public TapJoySettings tapjoy { 
		// Only the Android entry is reachable here; the Amazon and iOS entries must be read from
		// their own fields.
		get{ return tapjoyAndroid; }
	}

	public FAADSettings faad;

	public ChartboostSettings chartboostAmazon;
	public ChartboostSettings chartboostAndroid;
	public ChartboostSettings chartboostIOS;
	//default chartboost bindings to android for backwards compatibility
	public ChartboostSettings chartboost { 
		get{ return chartboostAndroid; }
	}

	public FlurrySettings flurryAmazon;
	public FlurrySettings flurryAndroid;
	public FlurrySettings flurryIOS;
	//default flurry bindings to android for backwards compatibility
	public FlurrySettings flurry{
		get{ return flurryAndroid; }
	}

	public SponsorPaySettings sponsorPayAmazon;
	public SponsorPaySettings sponsorPayAndroid;
	public SponsorPaySettings sponsorPayIOS;
	//default sponsorPay bindings to android for backwards compatibility
	public SponsorPaySettings sponsorPay{ 
		get{ return sponsorPayAndroid; }
	}

	public VungleSettings vungleAmazon;
	public VungleSettings vungleAndroid;
	public VungleSettings vungleIOS;
	//default vungle bindings to android for backwards compatibility
	public VungleSettings vungle{ 
		get{ return vungleAndroid; }
	}

	public FacebookSettings facebook;
	
	public DallenexSettings dallenex;

	/// <summary>
	/// It is still serialized because it is public, but it is not drawn in the inspector.
	/// </summary>
	[HideInInspector]
	public List<TextureSetting> textures;
}

//START BUILD SETTINGS SUB-CLASSES
[System.Serializable]
public class ChartboostSettings{
	public string appID;
	public string appSignature;

	/// <summary>
	/// Both the app ID and the signature must be present; IsNullOrEmpty treats null and "" alike as
	/// missing.
	/// </summary>
	public bool IsValid()
	{
		return !string.IsNullOrEmpty(appID) && !string.IsNullOrEmpty(appSignature);
	}
}

[System.Serializable]
public class FlurrySettings{
	public string appKey;

	public bool IsValid()
	{
		return !string.IsNullOrEmpty(appKey);
	}
}

[System.Serializable]
public class SponsorPaySettings{
	public string appId;
	public string securityToken;

	public bool IsValid()
	{
		return !string.IsNullOrEmpty(appId) && !string.IsNullOrEmpty(securityToken);
	}
}

[System.Serializable]
public class VungleSettings{
	public string appId;

	public bool IsValid()
	{
		return !string.IsNullOrEmpty(appId);
	}
}

[System.Serializable]
public class FAADSettings{
	public string key;
	public string secret;
}

[System.Serializable]
public class FacebookSettings{
	public string appID;
}

[System.Serializable]
public class DallenexSettings{
	public string key;
	public int projectId = 0;
	public int instanceId = 0;
}

[System.Serializable]
public class PlayhavenSettings{
	public string token;
	public string secret;
}

[System.Serializable]
public class TapJoySettings{
	public string applicationId;
	public string secretKey;
	/// <summary>
	/// -1 is the default game ID, and IsValid does not look at it.
	/// </summary>
	public int gameId = -1;

	/// <summary>
	/// Only the application ID and the secret key are checked.
	/// </summary>
	public bool IsValid()
	{
		return !string.IsNullOrEmpty(applicationId) && !string.IsNullOrEmpty(secretKey);
	}
}

[System.Serializable]
public class UrbanAirShipSettings{
	public string appKey;
	public string appSecret;
}
//END BUILD SETTING SUB-CLASSES
