/*
 * One top-time entry read from JSON; its id is the track-and-car key used to cache and match
 * results.
 */
using UnityEngine;
using ZenroRa;

public class TopTimesDataItem : IJSONEntity {
	
	public string outputString;
	public string minTime;
	public string clickUrl;
	public string id;
	
	public void PopulateFromJSON(JSONWrapper json)
	{
		json.Get("outputstring",ref outputString);
		json.Get("mintime",ref minTime);
		json.Get("clickurl",ref clickUrl);
		json.Get("id",ref id);
	}
}
