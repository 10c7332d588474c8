/*
 * Enables this object's renderer once at Start and leaves later changes alone.
 */
using UnityEngine;

public class TurnRenderersOn : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		renderer.enabled = true;
	}
}
