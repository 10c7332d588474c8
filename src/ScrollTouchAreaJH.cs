/*
 * Turns touch input on this object's InputElement into scrolling of the ScrollAreaJH beside it,
 * and keeps any BoxCollider on the object sized to cover the scroll bounds.
 */
using UnityEngine;

[RequireComponent(typeof(ScrollAreaJH))]
[RequireComponent(typeof(InputElement))]
public class ScrollTouchAreaJH : MonoBehaviour {
	
	private Vector3 worldStartPoint;
	
	private BoxCollider	boxCollider;
	private Vector3 lastScrollPos;
	
	public InputElement inputElement
	{
		get{ return GetComponent<InputElement>(); }
	}

	public ScrollAreaJH scrollArea
	{
		get{ return GetComponent<ScrollAreaJH>(); }
	}

	void Awake () 
	{
		boxCollider = GetComponent<BoxCollider>();
	}
	
	void LateUpdate() 
	{
		if(boxCollider != null)
		{
			// Bounds are divided by lossyScale into local units, and the center is offset from
			// xMin/yMin by half the size: xMin −2 and width 4 at scale 1 give size 4 and center x
			// 0.
			boxCollider.size 	= new Vector3(scrollArea.boundExtents.width / transform.lossyScale.x, scrollArea.boundExtents.height / transform.lossyScale.y, 0.5f);
			boxCollider.center 	= new Vector3((scrollArea.boundExtents.xMin / transform.lossyScale.x) + (boxCollider.size.x * 0.5f), (scrollArea.boundExtents.yMin / transform.lossyScale.y) + (boxCollider.size.y * 0.5f), .5f);
		}
	}
	
	void OnEnable()
	{
		inputElement.inputAction += HandleInputAction;
	}
	
	void OnDisable()
	{
		inputElement.inputAction -= HandleInputAction;
	}
	
	void HandleInputAction (InputElement element, InputElement.InputAction action, IInput input) 
	{
		Vector3 pos = input.GetInputCamera().camera.ScreenToWorldPoint(new Vector3(input.GetPosition().x, input.GetPosition().y, 0));
		
		if(action == InputElement.InputAction.UP || action == InputElement.InputAction.CANCELLED)
		{
			scrollArea.isAnchored 	= false;
			// Releasing hands control back to LateUpdate with vertical momentum only: a delta of
			// 50 gives −0.1.
			scrollArea.momentumY 	= input.DeltaMovement().y * 0.002f * -1;
		}
		else
		{
			if(action == InputElement.InputAction.DOWN)
			{
				// DOWN only records the point, so the first drag step moves by the distance since
				// touch-down rather than jumping.
				lastScrollPos = pos;
			}
			else
			{
				scrollArea.isAnchored 	= true;
				
				Vector3 offset 		= pos - lastScrollPos;
				
				scrollArea.ScrollBy(offset.x, offset.y);
				
				lastScrollPos 		= pos;
			}
		}
	}
}
