/*
 * Orbits this object around target using drag input. HandleInputAction adds a clamped, scaled drag
 * delta to a velocity. FixedUpdate then spins target about its local up axis, moves this object's
 * height within local y 1 to 3 and aims it at target. Nothing moves until one drag's smoothed
 * delta has a squared length above 1, after which free rotation stays on.
 */
using UnityEngine;

[RequireComponent(typeof(InputElement))]
public class DragRotate : MonoBehaviour
{
	/// <summary>
	/// When the velocity's length exceeds x, it is multiplied by y on each physics step; at or
	/// below x it is left unchanged.
	/// </summary>
	public float x;
	public float y;
	
	public float maxNegRot;
	public float maxPosRot;
	
	public bool allowFreeRotation;
	
	public InputElement input;
	
	public Transform target;
	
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
		if(input.SmoothDeltaMovement().sqrMagnitude > 1.0f && allowFreeRotation == false)
		{
			Debug.LogWarning("allowFreeRotation is now true");
			allowFreeRotation = true;
		}
		
		if(allowFreeRotation)
		{
			float horValue = input.SmoothDeltaMovement().x;
			float vertValue = input.SmoothDeltaMovement().y;
			
			// Each axis is clamped to maxNegRot..maxPosRot before scaling, so with maxPosRot 20 a
			// delta of 50 adds 20*0.002 = 0.04.
			rotation += new Vector2(Mathf.Clamp (horValue, maxNegRot, maxPosRot), Mathf.Clamp (vertValue, maxNegRot, maxPosRot)) * 0.002f;
		}
	}
	
	void FixedUpdate()
	{
		if(allowFreeRotation)
		{
			if(rotation.magnitude > x)
			{
				rotation *= y;
			}
			
			// The horizontal part spins the target with the sign inverted, and the vertical part
			// raises or lowers this object below.
			target.RotateAroundLocal(Vector3.up, -rotation.x);
			
			transform.localPosition += new Vector3 (0, rotation.y, 0);
			
			// The height is clamped to 1..3 after every move, so vertical velocity past either
			// limit has no effect.
			transform.localPosition = new Vector3(transform.localPosition.x, Mathf.Clamp(transform.localPosition.y, 1, 3), transform.localPosition.z);
			
			transform.LookAt (target);
		}
	}
}
