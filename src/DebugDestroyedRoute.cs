/*
 * Logs a console message when its object is destroyed.
 */
using UnityEngine;

public class DebugDestroyedRoute : MonoBehaviour {
	
	
	void OnDestroy(){
		print("Script was destroyed");
	}
}
