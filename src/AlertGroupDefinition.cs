/*
 * Groups named alert definitions read from JSON and picks those whose criteria currently pass,
 * ordered by priority. Alerts calls Call first, then IsValid, then GetValidAlerts.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class AlertGroupDefinition : IJSONEntity
{

	public string name = string.Empty;
	public List<AlertDefinition> alertDefinitions = new List<AlertDefinition>();
	
	public void Call()
	{
		foreach(var d in alertDefinitions)
		{
			if(d.criteria != null) d.criteria.Call();
		}
	}
	/// <summary>
	/// Sorts by ascending priority value, so the lowest number comes first. IsValid is checked
	/// before IsMet, and the &amp;&amp; stops early, so alerts with null criteria are skipped
	/// safely.
	/// </summary>
	public List<AlertDefinition> GetValidAlerts()
	{
		List<AlertDefinition> results = new List<AlertDefinition>();
		
		foreach(var d in alertDefinitions)
		{
			if(d.IsValid() && d.criteria.IsMet())
				results.Add(d);
		}
		
		
		if(results.Count > 0)
		{
			results.Sort( (AlertDefinition x, AlertDefinition y) =>
							{
								return x.priority.CompareTo(y.priority);
							}
						);
		}
		return results;
	}
	/// <summary>
	/// A group needs a non-empty name and at least one definition to be used.
	/// </summary>
	public bool IsValid()
	{
		if(name.Length == 0) return false;
		if(alertDefinitions.Count == 0) return false;
		
		return true;
	}

	public void PopulateFromJSON(JSONWrapper json)
	{
		json.Get("name", ref name);
		json.Get<AlertDefinition>("alertDefinitions", ref alertDefinitions);
	}
}
