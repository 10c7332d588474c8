/*
 * Shows each alert definition in an AlertPopup; if the popup callback receives no window, the
 * alert is closed at once instead.
 */
using UnityEngine;

public class MyAlertHandler : IAlertHandler
{
    public void HandleAlert(AlertDefinition definition)
    {
         CorePopupCreator.ShowPopup<AlertPopup>("AlertPopup", delegate(AlertPopup window)
            {
                if (window == null)
                {
                    Alerts.CloseAlert(definition, string.Empty);
                    return;
                }
                else
                {
                    window.SetTexts(definition);
                }
            });
    }
}
