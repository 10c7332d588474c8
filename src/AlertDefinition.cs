/*
 * Describes one alert, read from JSON: its text, buttons, priority, repeat limits and the criteria
 * that decide when it may show. Missing limits are taken from game settings, and the alert is
 * usable only once criteria and at least one button exist.
 */
using System.Collections.Generic;

[System.Serializable]
public class AlertDefinition : IJSONEntity
{
	public string name = string.Empty, title = string.Empty, body = string.Empty;
	public ICriteria criteria;
	public string version = "1.0";
	public int priority = -1, count = -1;
	public float timeBetween, timeSinceOpen;
	public bool enabled = true;

	public string type = "BlueBox";
	public List<AlertButton> buttons = new List<AlertButton>();
	public RawplotItem impressionTracking = new RawplotItem();
	
	/// <summary>
	/// Keys all per-alert state kept by Alerts (trigger counts, last-shown times). For example,
	/// name "promo" with version "1.0" gives "promo1.0", so changing the version starts those
	/// records afresh.
	/// </summary>
	public string generatedName
	{
		get
		{
			return name + version;
		}
	}
	/// <summary>
	/// Alerts.TryTriggerAlert and GetValidAlerts rely on this check before calling criteria.IsMet,
	/// so a null criteria never gets dereferenced there.
	/// </summary>
	public bool IsValid()
	{
		if(criteria == null) return false;
		if(buttons.Count < 1) return false;
		return true;
	}

	public void PopulateFromJSON(JSONWrapper json)
	{
		json.Get("name", ref name);
		json.Get("priority", ref priority);
		json.Get("title", ref title);
		json.Get("body", ref body);
		json.Get<AlertButton>("buttons", ref buttons);
		json.Get<RawplotItem>("tracking", ref impressionTracking);
		json.Get("version", ref version);
		json.Get("enabled", ref enabled);

		json.Get("type", ref type);
		// Lower-cased so that it matches handler keys, which Alerts.AddHandler also lower-cases.
		type = type.ToLower();
		json.Get("timesinceopen", ref timeSinceOpen);
		// Get returns false when the key is absent, and in that case the value comes from game
		// settings instead.
		if (!json.Get("timebetween", ref timeBetween)) timeBetween = GameSettings.instance.definition.timeBetweenMatchingAlerts;
		if (!json.Get("count", ref count)) count = (int)GameSettings.instance.definition.defaultAlertMaxCount;

		JSONWrapper criteriaData = new JSONWrapper();
		// With no "criteria" object, criteria stays null and IsValid rejects this alert.
		if(json.Get("criteria", ref criteriaData))
		{
			criteria = Criteria.GetCriteria(criteriaData.GetString("type", "None"), criteriaData);

			// This fallback runs after name and version are read, so generatedName already holds
			// its final value here.
			if(criteria == null) // Default criteria.
				criteria = new ImpressionCriteria
				{
					requiredCount = criteriaData.GetInt("count", (int)GameSettings.instance.definition.defaultImpressionAlertCount),
					name = generatedName
				};
		}
		
	}
}
