/// <summary>
/// A single-method contract for receiving an AlertDefinition through HandleAlert.
/// </summary>
public interface IAlertHandler {
	void HandleAlert(AlertDefinition definition);
}
