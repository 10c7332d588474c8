/*
 * Closes the alert with an empty result, then hands the alert's type to the remote action manager
 * as a new action.
 */
using UnityEngine;

public class AlertHandlerChartboost : IAlertHandler
{
    #region IAlertHandler implementation
    public void HandleAlert (AlertDefinition definition)
    {
        Alerts.CloseAlert (definition,string.Empty);
        RemoteActionManager.HandleRemoteAction (new RemoteAction(){type=definition.type});
    }
    #endregion
}
