/*
 * Parsed server response holding date, status, key and the list of top-time entries read from
 * "output". GetDataByTrackId returns the first entry with that id, or null when none matches.
 */
using UnityEngine;
using System.Collections.Generic;
using ZenroRa;

public class TopTimesData : IJSONEntity {
	
	public List<TopTimesDataItem> topTimesItems = new List<TopTimesDataItem>();
	public string date;
	public string status;
	public string key;
	
	public void PopulateFromJSON(JSONWrapper json)
	{
		json.Get("date",ref date);
		json.Get("status",ref status);
		json.Get("key",ref key);
		json.Get("output",ref topTimesItems);
	}
	
	public TopTimesDataItem GetDataByTrackId(string id){
		return topTimesItems.Find( delegate(TopTimesDataItem item){
			return item.id == id;
		});
	}
}
