/*
 * Stores the alert it is handed, and closes that alert with a button's text when its private click
 * handler runs.
 */
using UnityEngine;

public class AlertHandlerDefaultIOS : IAlertHandler {

	private AlertDefinition alert;

	public void HandleAlert (AlertDefinition definition){
		alert = definition;
	}

	private void alertButtonClicked(string text){
		Alerts.CloseAlert(alert, text);
	}
}
