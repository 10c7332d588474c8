/*
 * Describes one alert button, filled from JSON: its label, the remote actions it runs, its
 * tracking item, and whether choosing it retires its alert for good.
 */
using System.Collections.Generic;

[System.Serializable]
public class AlertButton : IJSONEntity
{
	public string text = string.Empty;
	public List<RemoteAction> actions = new List<RemoteAction>();
	public RawplotItem tracking = new RawplotItem();
	public bool voidAlert = false;

	public void PopulateFromJSON(JSONWrapper json)
	{
		json.Get("text", ref text);
		json.Get<RemoteAction>("actions", ref actions);
		json.Get<RawplotItem>("tracking", ref tracking);
		json.Get("voidAlert", ref voidAlert);
	}
}
