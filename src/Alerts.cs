/*
 * Decides whether an alert from a group may show now, picks one, hands it to the handler
 * registered for its type, and later processes the button the user chose. TryTriggerAlert runs
 * Init and calls Call on each criterion. It then filters by validity, the global cooldown and
 * per-alert rules, keeps the lowest priority value and picks randomly among ties. The chosen alert
 * becomes currentAlert, which blocks further alerts until CloseAlert receives that same alert.
 * Trigger counts and the global last-alert time persist in PlayerPrefs, but per-alert last-shown
 * times live only in memory.
 */
using System;
using System.Collections.Generic;

using UnityEngine;


public class Alerts
{
	/// <summary>
	/// Keyed by generatedName. It is held only in memory, so timeBetween gaps restart with each run
	/// of the app.
	/// </summary>
	private static Dictionary<string, DateTime> lastAlertTimes = new Dictionary<string, DateTime>();

	/// <summary>
	/// Stored in PlayerPrefs as DateTime binary form written as a decimal string. When nothing is
	/// stored, the value is 90 days ago, so the global cooldown passes on first use.
	/// </summary>
	private static DateTime lastAlertTime
	{
		get
		{
			return DateTime.FromBinary(Int64.Parse(PlayerPrefs.GetString("Alerts_LastAlertTime",(DateTime.Now - TimeSpan.FromDays(90)).ToBinary().ToString())));
		}
		set
		{
			PlayerPrefs.SetString("Alerts_LastAlertTime", value.ToBinary().ToString());
		}
	}

	/// <summary>
	/// Set when an alert is shown and cleared only by CloseAlert, so while it is set
	/// CanTriggerAlerts stays false.
	/// </summary>
	private static AlertDefinition currentAlert = null;
	private static readonly Dictionary<string, IAlertHandler> handlers = new Dictionary<string, IAlertHandler>();
	private static bool inited = false;

	public delegate void onAlertInteraction(AlertDefinition alert, AlertButton response);
	public static event onAlertInteraction OnAlertInteraction;

	/// <summary>
	/// Keys are lower-cased, and registering a type again replaces the earlier handler.
	/// </summary>
	public static void AddHandler(string type, IAlertHandler handler)
	{
		type = type.ToLower();
		if(handlers.ContainsKey(type))
		{
			handlers[type] = handler;
		}
		else
		{
			handlers.Add(type, handler);
		}
	}
	/// <summary>
	/// Gate for all alerts: alerts must be enabled, none may be open, and timeBetweenAlerts seconds
	/// must have passed since the last one was shown.
	/// </summary>
	public static bool CanTriggerAlerts()
	{
		if (!GameSettings.instance.definition.alertsEnabled) return false;
		if (currentAlert != null) return false;
		if ((DateTime.Now - lastAlertTime).TotalSeconds < GameSettings.instance.definition.timeBetweenAlerts) return false;
		return true;
	}

	/// <summary>
	/// Runs its body once per run, registering the default handlers and creating the URL action
	/// handler object.
	/// </summary>
	public static void Init()
	{
		if(inited) return;
		inited = true;
		AddHandler("BlueBox", new AlertHandlerDefaultAndroid());
		AddHandler("void", new AlertHandlerDefaultVoid());
		new GameObject("DefaultURLRemoteActionHandler").AddComponent<DefaultURLRemoteActionHandler>();
	}

	/// <summary>
	/// Returns true whenever a candidate was picked, even if no handler matched its type and
	/// nothing was shown.
	/// </summary>
	public static bool TryTriggerAlert(AlertGroupDefinition definition)
	{
		Init();
		definition.Call();

		if(!definition.IsValid()) return false;
		if(!CanTriggerAlerts()) return false;
		
		List<AlertDefinition> validAlerts = definition.GetValidAlerts();
		
		if(validAlerts.Count == 0) return false;
		
		// run first pass for enabled and time between checks first so we can print them out.
		List<AlertDefinition> potentialAlerts = new List<AlertDefinition>();
		
		{
			var alertDef = validAlerts[0];
			while(alertDef != null)
			{
				// An alert is dropped if it is disabled, was shown less than timeBetween seconds
				// ago, has reached count showings, or has shown before while the session is
				// younger than timeSinceOpen. The session-age rule never blocks a first showing.
				if(!  (
						!alertDef.enabled || 
						TimeSinceAlertTriggered(alertDef) < alertDef.timeBetween || 
					 	TriggeredCounter(alertDef) >= alertDef.count || 
						(TriggeredCounter(alertDef) > 0 && SessionHandler.sessionAge < alertDef.timeSinceOpen)))
				{
					potentialAlerts.Add(alertDef);
				}
				
				validAlerts.RemoveAt(0);
				alertDef = validAlerts.Count > 0 ? validAlerts[0] : null;
			}
		}
		// now we have enabled and time between alerts fixed...

		int highestPriority = int.MaxValue;
		foreach(var alert in potentialAlerts)
		{
			highestPriority = alert.priority < highestPriority ? alert.priority : highestPriority;
		}
		
		List<AlertDefinition> withPriority = new List<AlertDefinition>();
		foreach(var alert in potentialAlerts)
		{
			if(highestPriority == alert.priority)
				withPriority.Add(alert);
		}
		
		
		if(withPriority.Count > 0)
		{
			// Random.Range with ints excludes the upper bound, so every index from 0 to Count-1
			// can be chosen.
			var alertDef = withPriority[UnityEngine.Random.Range(0,withPriority.Count)];
			var handler = handlers.ContainsKey(alertDef.type) ? handlers[alertDef.type] : null;
			if(handler != null) // We have an alert handler matching, it is enabled, and is not blocked by a time between alert rule...
			{
				// Cooldowns and counters change only when a handler exists, so an alert type with
				// no handler is never counted.
				lastAlertTime = DateTime.Now;
				currentAlert = alertDef;
				SetTimeSinceAlertTriggered(currentAlert);
				IncrementTriggeredCounter(currentAlert);
				
				Rawplot.Track(currentAlert.impressionTracking);
				handler.HandleAlert(currentAlert);
			}
			
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Does nothing unless alert is the open one. The first button whose text equals selectionText
	/// gets its event, tracking and actions; the alert closes even if no button matched.
	/// </summary>
	public static void CloseAlert(AlertDefinition alert, string selectionText)
	{
		if(currentAlert != null && currentAlert == alert)
		{
			foreach(var button in currentAlert.buttons)
			{
				if(selectionText == button.text)
				{
					if(OnAlertInteraction != null) OnAlertInteraction(currentAlert, button);
					if(button.voidAlert)
					{
						// int.MaxValue is at least any count, so the counter check drops this
						// alert from now on.
						SetTriggeredCounter(currentAlert, int.MaxValue);
					}
					Rawplot.Track(button.tracking);
					foreach(var action in button.actions)
					{
						if(action.IsValid())
							RemoteActionManager.HandleRemoteAction(action);
					}

					break;
				}
			}
			
			currentAlert = null;
		}
	}


	#region TIME OPEN BETWEEN ALERTS
	/// <summary>
	/// An alert never shown in this run reports double.MaxValue, which passes any timeBetween
	/// check.
	/// </summary>
	private static double TimeSinceAlertTriggered(AlertDefinition definition)
	{
		if (lastAlertTimes.ContainsKey(definition.generatedName))
		{
			return (DateTime.Now - lastAlertTimes[definition.generatedName]).TotalSeconds;
		}
		else
		{
			return double.MaxValue;
		}
	}
	private static void SetTimeSinceAlertTriggered(AlertDefinition definition)
	{
		lastAlertTimes[definition.generatedName] = DateTime.Now;
	}

	#endregion
	#region TRIGGER COUNT
	/// <summary>
	/// Persisted per generatedName in PlayerPrefs, defaulting to 0.
	/// </summary>
	public static int TriggeredCounter(AlertDefinition definition)
	{
		return PlayerPrefs.GetInt("AlertTriggeredCount_" + definition.generatedName, 0);
	}
	public static void IncrementTriggeredCounter(AlertDefinition definition)
	{
		PlayerPrefs.SetInt("AlertTriggeredCount_" + definition.generatedName, TriggeredCounter(definition)+1);
	}
	public static void SetTriggeredCounter(AlertDefinition definition, int amount)
	{
		PlayerPrefs.SetInt("AlertTriggeredCount_" + definition.generatedName, amount);
	}
	#endregion
}
