/*
 * Holds the game's tunable settings, each a named value with a default, and the raw settings JSON
 * they can be read from. UpdateJSON(string) records the JSON as editorRaw and then rebuilds data
 * through the parameterless overload, which wraps the PlayerPrefs-backed string or an empty
 * settings object. The extension class looks up alert groups by name in that data's "alerts" list.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class GameSettingsDefinition
{
	public DefaultFloat timeBetweenAlerts;
	public DefaultFloat timeBetweenMatchingAlerts;
	public DefaultInt defaultImpressionAlertCount;
	public DefaultInt defaultAlertMaxCount;
	public DefaultBool alertsEnabled;

	/// <summary>
	/// Gives every setting its lookup name and default value. Fields created without defaultedValue
	/// keep whatever default their type provides.
	/// </summary>
	public GameSettingsDefinition()
	{
		tapJoyEnabled = new DefaultBool{
			name = "tapJoyEnabled",
			defaultedValue = true,
		};
		playHavenEnabled = new DefaultBool{
			name = "playHavenEnabled",
			defaultedValue = true,
		};
		FAADEnabled = new DefaultBool{
			name = "FAADEnabled",
			defaultedValue = true
		};
		urbanAirshipEnabled = new DefaultBool{
			name = "urbanAirshipEnabled",
			defaultedValue = true
		};

		moreGamesURL = new DefaultString{
			name = "moreGamesURL",
			defaultedValue = "itms-apps://itunes.com/apps/renrorel"
		};
		moreGamesType = new DefaultString{
			name = "moreGamesType",
			defaultedValue = "external"
		};
		currentNews = new DefaultString{
			name = "currentNews",
			defaultedValue = string.Empty
		};
		showFeaturedTapjoyPopup = new DefaultBool
		{
			name = "showFeaturedTapjoyPopup",
			defaultedValue = true
		};
		chartboostEnabled = new DefaultBool
		{
			name = "chartboostEnabled",
			defaultedValue = true
		};
		flurryEnabled = new DefaultBool
		{
			name = "flurryEnabled",
			defaultedValue = true
		};
		usePurchaseValidationExternal = new DefaultBool
		{
			name = "usePurchaseValidationExternal",
		};
		usePurchaseValidationLocalDuplication = new DefaultBool
		{
			name = "usePurchaseValidationLocalDuplication",
		};
		
		_data = new JSONWrapper();
		rawplotEnabled = new DefaultBool()
		{
			name = "rawplotEnabled",
		};
		rawplotCampaignID = new DefaultInt()
		{
			name = "rawplotCampaignID",
			defaultedValue = -1,
		};
		rawplotViewInteractionID = new DefaultInt()
		{
			name = "rawplotViewInteractionID",
			defaultedValue = -1
		};
		// timeBetweenAlerts is the global gap in seconds used by Alerts.CanTriggerAlerts. The next
		// three are fallbacks AlertDefinition uses when its JSON omits timebetween, a criteria
		// count or count, so by default an alert shows only once.
		timeBetweenAlerts = new DefaultFloat()
		{
			name = "timeBetweenAlerts",
			defaultedValue = 30.0f,
		};
		timeBetweenMatchingAlerts = new DefaultFloat()
		{
			name = "timeBetweenMatchingAlerts",
			defaultedValue = 900.0f,
		};
		defaultImpressionAlertCount = new DefaultInt()
		{
			name = "defaultImpressionAlertCount",
			defaultedValue = 3,
		};
		defaultAlertMaxCount = new DefaultInt()
		{
			name = "defaultAlertMaxCount",
			defaultedValue = 1
		};
		alertsEnabled = new DefaultBool()
		{
			name = "alertsEnabled",
		};
	}

	/// <summary>
	/// Builds a new RemoteAction from the current type and URL settings on every read.
	/// </summary>
	public RemoteAction moreGamesAction
	{
		get
		{
			return new RemoteAction()
			{
				type = moreGamesType,
				payload = moreGamesURL
			};
		}
	}
	public DefaultBool tapJoyEnabled, 
						playHavenEnabled, 
						FAADEnabled, 
						urbanAirshipEnabled,
						showFeaturedTapjoyPopup,
						chartboostEnabled,
						flurryEnabled,
						usePurchaseValidationExternal,
						usePurchaseValidationLocalDuplication;

	public DefaultString moreGamesURL,
						 moreGamesType,
						 currentNews;
	
	private DefaultedPlayerPrefString raw;
	[HideInInspector]
	public string editorRaw;
	
	public JSONWrapper data
	{
		get{
			return _data;
		}
	}
	private JSONWrapper _data;
	
	public DefaultBool rawplotEnabled;
	public DefaultInt rawplotCampaignID, rawplotViewInteractionID;

    /**
     * I know, I know. But, it needs to be overwritable per Child game inside the gamesettings script.
     */
	public virtual void UpdateJSON(string jsonString)
	{
		editorRaw = jsonString;
		// editorRaw is assigned first because the parameterless overload builds raw from it,
		// replacing the instance created here.
		raw = new DefaultedPlayerPrefString("RawSettingsJSON", editorRaw);		
		raw.current = jsonString;

		raw.defaultValue = jsonString;
		UpdateJSON();		
	}
	public void UpdateJSON()
	{
		raw = new DefaultedPlayerPrefString("RawSettingsJSON", editorRaw);
			
		// Reset to an empty settings object first, so data is never left holding old JSON when raw
		// is empty.
		_data = new JSONWrapper("{\"settings\":{}}");
		
		if (string.IsNullOrEmpty(raw.current)) return;
		
		
		_data = new JSONWrapper(raw);
	}
}
public static class GameSettingsDefinitionAlertExtension
{
	/// <summary>
	/// Parses the whole "alerts" list on every call and returns the first group with an exactly
	/// equal name. On failure, definition is left as passed in.
	/// </summary>
	public static bool GetAlert(this GameSettingsDefinition settings, ref AlertGroupDefinition definition, string name)
	{
		List<AlertGroupDefinition> alerts = new List<AlertGroupDefinition>();
		if (!settings.data.Get("alerts", ref alerts)) return false;

		foreach(var otherAlert in alerts)
		{
			if(otherAlert.name == name)
			{
				definition = otherAlert;
				return true;
			}
		}
		return false;
	}
}
