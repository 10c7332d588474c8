/*
 * Caches one component per type, loaded from the Resources prefab named after the type, either
 * instantiated or taken from the asset itself. The first call for a type decides which, and later
 * calls return the cached component whatever they ask for.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ResourceScriptManager{
	private static Dictionary<Type, MonoBehaviour> instances = new Dictionary<Type, MonoBehaviour>();

	public static T GetInstance<T>() where T:MonoBehaviour{
		return GetInstance<T>(false);
	}

	public static T GetInstance<T>(bool createInstance) where T:MonoBehaviour{
		Type t = typeof(T);
		
		if(instances.ContainsKey(t)){
			return instances[t] as T;
		}else{
			T result;
			if(createInstance){
				result = (UnityEngine.Object.Instantiate(Resources.Load(t.Name)) as GameObject).GetComponent<T>();
			}else{
				result = (Resources.Load(t.Name) as GameObject).GetComponent<T>();
			}
			instances.Add(t, result);
			return result;
		}
	}
}
