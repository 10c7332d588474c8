/*
 * Registry mapping a criteria type name to a factory. GetCriteria builds a new instance on each
 * call and fills it from a JSON payload, or returns null for an unregistered type.
 */
using UnityEngine;
using System.Collections.Generic;

public class Criteria{

	private static Dictionary<string, criteriaFactory> criterias = new Dictionary<string, criteriaFactory>();
	public delegate ICriteria criteriaFactory();

	public static void AddCriteria(string type, criteriaFactory factory){
		// Uses indexer assignment, so registering a type again replaces its earlier factory.
		criterias[type] = factory;
	}

	public static ICriteria GetCriteria(string type){
		return GetCriteria(type, new JSONWrapper("{}"));
	}

	public static ICriteria GetCriteria(string type, JSONWrapper payload){
		if(criterias.ContainsKey(type)){
			ICriteria result = criterias[type]();
			result.PopulateFromJSON(payload);
			return result;
		}
		return null;
	}

}
