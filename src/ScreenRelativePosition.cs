using UnityEngine;

[ExecuteInEditMode]
public class ScreenRelativePosition : MonoBehaviour
{
	public enum Anchor
	{
		TOP_LEFT,
		TOP_CENTER,
		TOP_RIGHT,
		LEFT_CENTER,
		BOTTOM_LEFT,
		BOTTOM_CENTER,
		BOTTOM_RIGHT,
		RIGHT_CENTER,
		CENTER
	}
	
	public Vector3 screenPosition;
	public Anchor anchor;

	public void Start()
	{
		if(Application.isPlaying)
			ScreenRelativeCamera.RepositionNow(this);
	}
	
	// Camera without LayerMask //
	private Camera GetCamera()
	{
		ScreenRelativeCamera srCamera = FindObjectOfType (typeof(ScreenRelativeCamera)) as ScreenRelativeCamera;
		Camera cam = srCamera.camera;
		if (cam == null) {
			// Give up with tags and anything like that: We repositioning the correct Orthographic camera ANYWAY silly!
			cam = Camera.current;
		}
		if (cam == null) {
			foreach (var it in Camera.allCameras) {
				cam = (it.orthographic) ? it : cam;
			}
		}
		return cam;
	}
}
