/*
 * A non-generic base that lets any definition manager be told to refresh its definitions.
 */
using UnityEngine;

public abstract class BaseDefinitionManager : MonoBehaviour{

	public abstract void RefreshDefinitions();

}
