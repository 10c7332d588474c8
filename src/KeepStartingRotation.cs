/*
 * Each LateUpdate restores the world rotation and local position captured at Start, undoing
 * movement made by this frame's updates or by a rotating parent.
 */
using UnityEngine;

public class KeepStartingRotation : MonoBehaviour {
	
	Vector3 startingLocalPos;
	Quaternion startingRot;

	// Use this for initialization
	void Start () {
		startingRot = transform.rotation;
		startingLocalPos = transform.localPosition;
		
	}
	
	// Update is called once per frame
	void LateUpdate () {
		transform.rotation = startingRot;
		transform.localPosition = startingLocalPos;
	}
}
