/*
 * Logs an error whenever this component is enabled or disabled.
 */
using UnityEngine;

public class Temp : MonoBehaviour 
{
	void OnEnable()
	{
		Debug.LogError("Where is this being used?");
	}
	
	void OnDisable()
	{
		Debug.LogError("Where is this being used?");
	}
	
}
