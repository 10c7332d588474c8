/*
 * After its delay, the component asks Alerts to trigger an alert group and then disables itself.
 * With useJSON set, the group is rebuilt from the game settings by name at Start and after each
 * settings update. Otherwise the definition assigned in the inspector is used.
 */
using UnityEngine;

public class PositionedAlert : MonoBehaviour {

	public AlertGroupDefinition definition;

	[HideInInspector]
	public string name = string.Empty;
	[HideInInspector]
	public float delay = 1f;
	[HideInInspector]
	public bool useJSON = true;

	private float delayTime;

	void Awake(){
		if(useJSON) definition = new AlertGroupDefinition();
	}

	protected virtual void OnEnable(){
		Alerts.OnAlertInteraction += HandleAlertsOnAlertInteraction;

		if(useJSON) GameSettings.gameSettingsUpdated += OnSettingsUpdated;
	}

	void Start(){
		if(useJSON) OnSettingsUpdated();
	}

	void Update(){
		delayTime += Time.deltaTime;
		// delayTime is never reset, so a component that is enabled again triggers on its next
		// frame.
		if(delayTime > delay){
			CheckAndUpdate();
			this.enabled = false;
		}
	}

	protected virtual void HandleAlertsOnAlertInteraction(AlertDefinition alert, AlertButton response)
	{
	}

	protected virtual void OnDisable(){
		Alerts.OnAlertInteraction -= HandleAlertsOnAlertInteraction;

		if(useJSON) GameSettings.gameSettingsUpdated -= OnSettingsUpdated;
	}

	private void CheckAndUpdate(){
		Alerts.TryTriggerAlert(definition);
	}

	private void OnSettingsUpdated()
	{
		definition = new AlertGroupDefinition();
		if(GameSettings.instance.definition.GetAlert(ref definition, name)){
		}
	}
}
