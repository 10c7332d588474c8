using UnityEngine;

[ExecuteInEditMode]
public class DebugLengthOfTk2dTextMesh : MonoBehaviour {

	// Attach this script to a gameobject to log the width of its mesh renderer bounds every frame

	public MeshRenderer meshRenderer;

	private void Start () {
		meshRenderer = GetComponent<MeshRenderer>();
	}

	private void Update () {
		Debug.Log (meshRenderer.bounds.size.x);
	}
}
