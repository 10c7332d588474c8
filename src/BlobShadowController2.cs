/*
 * Keeps a shadow 8.246965 units above its parent each frame, facing straight down, with its up
 * direction taken from the parent's forward.
 */
using UnityEngine;

public class BlobShadowController2 : MonoBehaviour
{
	private Transform mTransform;
	
	// Use this for initialization
	void Start ()
	{
		mTransform = transform;
	}
	
	// Update is called once per frame
	void Update ()
	{		
		mTransform.position = mTransform.parent.position + Vector3.up * 8.246965f;
		
		mTransform.rotation = Quaternion.LookRotation(-Vector3.up, mTransform.parent.forward);		
	}
}
