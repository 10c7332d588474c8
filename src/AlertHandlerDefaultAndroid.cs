/*
 * Shows an Android alert dialog for an alert definition and passes the clicked button's text to
 * Alerts.CloseAlert. The click handler unsubscribes itself, so each HandleAlert call listens for
 * one click.
 */
using UnityEngine;

public class AlertHandlerDefaultAndroid : IAlertHandler {

	private AlertDefinition alert;

	public void HandleAlert(AlertDefinition definition)
	{
		alert = definition;
		EtceteraAndroidManager.alertButtonClickedEvent += alertButtonClicked;

		// A definition with three or more buttons shows only the first two.
		if(definition.buttons.Count>1){
			EtceteraAndroid.showAlert(ReflectiveStrings.GetValue(definition.title), ReflectiveStrings.GetValue(definition.body), definition.buttons[0].text, definition.buttons[1].text);
		}else {
			EtceteraAndroid.showAlert(ReflectiveStrings.GetValue(definition.title), ReflectiveStrings.GetValue(definition.body), definition.buttons[0].text);
		}
	}

	private void alertButtonClicked(string text){
		EtceteraAndroidManager.alertButtonClickedEvent -= alertButtonClicked;
		Alerts.CloseAlert(alert, text);
	}
}
