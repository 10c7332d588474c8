/*
 * A horizontal slider. Dragging moves the handle along x within a track of length centred on this
 * object. Each move turns the handle position into a 0 to 1 fraction, which goes to onUpdate and,
 * when set, to the progress bar.
 */
using UnityEngine;
using System;

public class SilderInputElement : MonoBehaviour
{
	public InputElement handle;
	public ProgressSizing bar;
	public float length;
	public event Action<float> onUpdate;
	
	public float halfLength
	{
		get
		{
			return this.length*0.5f;
		}
	}
	void OnEnable()
	{
		this.handle.inputAction += HandleInputInputAction;
	}
	
	// Use this for initialization
	void Start ()
	{
		handle.removeOnOut = false;
		UpdateBar();
	}

	void OnDisable()
	{
		this.handle.inputAction -= HandleInputInputAction;
	}
	
	void OnDrawGizmos()
	{
		Gizmos.color = Color.blue;
		Gizmos.DrawWireCube( this.transform.position, new Vector3( this.length, 0.5f, 0.5f ) );
	}
	
	void HandleInputInputAction (InputElement element, InputElement.InputAction action, IInput input)
	{
		Vector3 worldTouch = input.GetInputCamera().camera.ScreenToWorldPoint( new Vector3( input.GetPosition().x, input.GetPosition().y, 0 ) );

		if ( action == InputElement.InputAction.DOWN )
		{ 
		}
		else if ( action == InputElement.InputAction.MOVE )
		{
			// Clamps the touch x to the track. With the centre at 0 and length 4, a touch at 5
			// puts the handle at 2.
			handle.transform.position = new Vector3(
				Mathf.Max(
					Mathf.Min( worldTouch.x, this.transform.position.x + halfLength ),
					this.transform.position.x - halfLength
				),
				handle.transform.position.y,
				handle.transform.position.z
			);
			
			UpdateBar();
		}
	}
	
	public void SetPosition( float p )
	{
		this.handle.transform.position = new Vector3(
			this.transform.position.x - halfLength + length * p,
			handle.transform.position.y,
			handle.transform.position.z
		);
			
		UpdateBar();
	}
	
	private void UpdateBar()
	{
		// Works out to (handle x minus left end) divided by length. With the centre at 0, length 4
		// and the handle at 1, this gives 1 - (0 - (1 - 2)) / 4 = 0.75.
		float percentage = 1.0f - ( (this.transform.position.x) - (handle.transform.position.x - halfLength) ) / length;
		
		if ( onUpdate != null )
		{
			onUpdate( percentage );
		}
		
		if ( this.bar == null )
		{
			return;
		}
		
		this.bar.SetValue( percentage );
	}
}
