/*
 * Closes each alert at once with the response "void", showing nothing.
 */
using UnityEngine;

public class AlertHandlerDefaultVoid : IAlertHandler {
	public void HandleAlert(AlertDefinition definition)
	{
		Alerts.CloseAlert(definition, "void");
	}
}
