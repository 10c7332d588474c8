/*
 * An earlier drag-to-rotate handler. Input adds the scaled drag delta to rotation, and Update
 * snaps the target's Euler angles back into range before rotating it by rotation.y around the
 * world left axis each frame. The input property calls GetComponent on every access.
 */
using UnityEngine;

[RequireComponent(typeof(InputElement))]
public class DragRotateOld : MonoBehaviour
{
	public Transform target;
	
	public InputElement input
	{
		get
		{
			return GetComponent<InputElement>();
		}
	}
	
    private Vector2 rotation = Vector2.zero;
	
	void OnEnable()
	{
		input.inputAction += HandleInputAction;
	}
	
	void OnDisable()
	{
		input.inputAction -= HandleInputAction;
	}
	
	void HandleInputAction(InputElement element, InputElement.InputAction action, IInput input)
	{
		// For example, a smoothed delta of (100, 50) adds (0.2, 0.1).
		rotation += input.SmoothDeltaMovement() * 0.002f;
	}
	
	void Update()
	{
		// Any x angle strictly between 0 and 180 snaps to 0 and clears rotation.x; the y angle
		// below is handled the same way.
		if(target.localEulerAngles.x > 0f && target.localEulerAngles.x < 180f)
		{
			target.localEulerAngles = new Vector3(0f, target.localEulerAngles.y, target.localEulerAngles.z);
			rotation.x = 0;
		}else
		if(target.localEulerAngles.x < -180f)
		{
			target.localEulerAngles = new Vector3(-180f, target.localEulerAngles.y, target.localEulerAngles.z);
			rotation.x = 0;
		}
		
		if(target.localEulerAngles.y > 0f && target.localEulerAngles.y < 180f)
		{
			target.localEulerAngles = new Vector3(target.localEulerAngles.x, 0f, target.localEulerAngles.z);
			rotation.y = 0;
		}else
		if(target.localEulerAngles.y < -180f)
		{
			target.localEulerAngles = new Vector3(target.localEulerAngles.x, -180f, target.localEulerAngles.z);
			rotation.y = 0;
		}
		
		// Logs both rotation components on every frame.
		Debug.Log("rotation.x = " + rotation.x + "     rotation.y = " + rotation.y);
		
		// Only rotation.y is applied here, and it is never decayed, so the target keeps turning
		// until a clamp above zeroes it.
		target.RotateAround(Vector3.left, rotation.y);
	}
}
