/*
 * Closes the alert with an empty string, then dispatches a remote action with the alert's type;
 * the explicit constructor does nothing.
 */
using UnityEngine;

public class AlertHandlerVungle : IAlertHandler
{
    public AlertHandlerVungle ()
    {
    }

    #region IAlertHandler implementation
    public void HandleAlert (AlertDefinition definition)
    {
        Alerts.CloseAlert (definition,string.Empty);
        RemoteActionManager.HandleRemoteAction (new RemoteAction(){type=definition.type});
    }
    #endregion
}
