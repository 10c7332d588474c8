/*
 * Base for definitions identified by a name and a type key of U.
 */
using UnityEngine;

public abstract class ManagedDefinition<U> {

	public string name;
	public U type;

	private U GetDefinitionType(){
		return type;
	}
}
