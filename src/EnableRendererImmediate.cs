/*
 * Turns on this object's MeshRenderer as soon as the object wakes.
 */
using UnityEngine;

public class EnableRendererImmediate : MonoBehaviour {

	void Awake () {
		gameObject.GetComponent<MeshRenderer>().enabled = true;
	}
	

}
