/*
 * Wraps a Unity Touch as a BaseInput; since Touch is a struct copy, the id and position stay stale
 * until SetTouch replaces it.
 */
using UnityEngine;

public class TouchInput : BaseInput 
{
	private Touch touch;

	public TouchInput(Touch touch, CameraInputHandler camera) : base(touch.position, camera) 
	{
		this.touch = touch;
	}

	public void SetTouch(Touch newTouch) {
		this.touch = newTouch;
	}

	public override int getId()
	{
		return touch.fingerId;
	}

	public override Vector2 GetPosition()
	{
		return touch.position;
	}
}
