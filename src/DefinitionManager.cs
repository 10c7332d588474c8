/*
 * Generic manager for definitions keyed by a value of U. Lookup is a linear scan that returns the
 * first match, or null.
 */
using UnityEngine;
using System;

[ExecuteInEditMode]
public abstract class DefinitionManager<T,U> : BaseDefinitionManager where T:ManagedDefinition<U>{

	public T[] definitions;

	public T GetDefinitionByType(U type)
	{
		foreach(T definition in definitions){
			if(definition.type.Equals(type))return definition;
		}
		return null;
	}

	[ContextMenu("Build Enums")]
	public override void RefreshDefinitions ()
	{ 
	
	}
}
