/*
 * A criterion that is met once a named PlayerPrefs counter, bumped by Call, reaches requiredCount
 * (3 unless the payload's "count" overrides it).
 */
using UnityEngine;

public class ImpressionCriteria : ICriteria {

	public string name;
	public int requiredCount = 3;

	private int currentCount{
		get{ return PlayerPrefs.GetInt("AlertImpression_"+name, 0); }
	}

	public void Call(){
		PlayerPrefs.SetInt("AlertImpression_"+name, currentCount + 1);
	}

	public bool IsMet(){
		return currentCount >= requiredCount;
	}

	public void PopulateFromJSON(JSONWrapper json){
		json.Get("count", ref requiredCount);
	}
}
