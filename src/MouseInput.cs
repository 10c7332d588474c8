/*
 * Wraps the mouse as a BaseInput with a caller-chosen id; the position is re-read from
 * Input.mousePosition on each call, with z dropped.
 */
using UnityEngine;

public class MouseInput : BaseInput 
{
	private int id;

	public MouseInput(int id, CameraInputHandler camera) : base(new Vector2(Input.mousePosition.x, Input.mousePosition.y), camera)
	{
		this.id = id;
	}

	public override int getId()
	{
		return id;
	}

	public override Vector2 GetPosition()
	{
		return new Vector2(Input.mousePosition.x, Input.mousePosition.y);
	}
}
