/*
 * Scrolls a target transform inside a rectangular window. boundExtents (the visible window) and
 * contentExtents (the scrollable content) are rectangles measured from this object's position and
 * rebuilt each frame from corner anchors. Each LateUpdate applies decaying momentum through
 * ScrollBy, eases soft axes back inside the bounds or toward the nearest page, and snaps axes that
 * are not soft. ScrollBy also clamps those axes after every move. ScrollTouchAreaJH drives this
 * class through ScrollBy, momentumY and isAnchored. Each stage runs only while its own test flag
 * is set, and ExecuteInEditMode lets the extents refresh in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ScrollAreaJH : MonoBehaviour {
	
	private Vector3 targetLocalPosition { get { return target.transform.localPosition; } }
	private Vector3 targetWorldPosition { get { return target.transform.position; } }
	
	public Vector3 movement = Vector3.zero;
	
	public bool debug = true;
	
	/// <summary>
	/// True while a finger is dragging. LateUpdate then skips momentum, easing and paging so they
	/// do not fight the drag.
	/// </summary>
	public bool isAnchored;
	
	/// <summary>
	/// Fraction of the remaining gap closed each frame when easing: 0.1 turns a gap of 1 into 0.9,
	/// then 0.81.
	/// </summary>
	public float smoothing = 0.1f;
	/// <summary>
	/// Multiplier applied to momentum every frame: 0.1 becomes 0.098 after one frame.
	/// </summary>
	public float	momentumReduction = 0.98f;
	
	public Transform target;
	public Transform boundsAnchorTL, boundsAnchorBR;
	public Transform contentAnchorTL, contentAnchorBR;
	
	public Rect boundExtents;
	public Rect	contentExtents;
	
	public float momentumX;
	public float momentumY;
	
	/// <summary>
	/// Locked axes ignore movement passed to ScrollBy. Soft axes may overshoot and are eased back,
	/// while other axes are clamped at once.
	/// </summary>
	public bool	lockX = true;
	public bool	lockY;
	
	public bool		softX = false;
	public bool		softY = true;
	
	public bool		paginateY;
	public bool		paginateX;
	
	public bool test1;
	public bool test2;
	public bool test3;
	public bool test4;
	public bool test5;
	public bool test6;
	public bool test7;
	public bool test8;
	public bool test9;
	
    void LateUpdate()
	{
		if(test1)
		{
			if(boundsAnchorTL != null && boundsAnchorBR != null)
			{
				// Extents are offsets from this object: the top-left anchor gives xMin and yMax,
				// and the bottom-right anchor gives xMax and yMin. Anchors at (−2, 3) and (2, −1),
				// with this object at the origin, give x −2..2 and y −1..3.
				boundExtents.xMin	= boundsAnchorTL.position.x - transform.position.x;
				boundExtents.yMin	= boundsAnchorBR.position.y - transform.position.y;
				boundExtents.xMax	= boundsAnchorBR.position.x - transform.position.x;
				boundExtents.yMax	= boundsAnchorTL.position.y - transform.position.y;
			}
			
			if(contentAnchorTL != null && contentAnchorBR != null)
			{
				contentExtents.xMin	= contentAnchorTL.position.x - transform.position.x;
				contentExtents.yMin	= contentAnchorBR.position.y - transform.position.y;
				contentExtents.xMax	= contentAnchorBR.position.x - transform.position.x;
				contentExtents.yMax	= contentAnchorTL.position.y - transform.position.y;
			}
			
			// Outside play mode only the extents update; nothing moves.
			if(!Application.isPlaying) return;
		}
		
		if(test2)
		{
			if(!isAnchored)
			{
				momentumX *= momentumReduction;
				momentumY *= momentumReduction;
				
				// The momentum feeds ScrollBy, which also needs test7 to move anything.
				ScrollBy(momentumX, momentumY);
				
				if(softY)
				{
					// Extents are in world units, so they are divided by lossyScale to compare
					// with the target's localPosition. If the content's bottom edge sits above the
					// bounds' bottom edge, the target eases down toward the position where the two
					// edges meet. The next check does the same for the top edges.
					if(targetLocalPosition.y + (contentExtents.yMin / transform.lossyScale.y) > boundExtents.yMin / transform.lossyScale.y)
						target.transform.localPosition -= (target.transform.localPosition - new Vector3(targetLocalPosition.x, boundExtents.yMin / transform.lossyScale.y - contentExtents.yMin / transform.lossyScale.y, targetLocalPosition.z)) * smoothing;
						
					if(targetLocalPosition.y + (contentExtents.yMax / transform.lossyScale.y) < boundExtents.yMax / transform.lossyScale.y)
						target.transform.localPosition -= (target.transform.localPosition - new Vector3(targetLocalPosition.x, boundExtents.yMax / transform.lossyScale.y - contentExtents.yMax / transform.lossyScale.y, targetLocalPosition.z)) * smoothing;
				}
				
				if(softX)
				{
					if(targetLocalPosition.x + (contentExtents.xMin / transform.lossyScale.x) > boundExtents.xMin / transform.lossyScale.x)
						target.transform.localPosition -= (target.transform.localPosition - new Vector3(boundExtents.xMin / transform.lossyScale.x - contentExtents.xMin / transform.lossyScale.x, targetLocalPosition.y, targetLocalPosition.z)) * smoothing;
						
					if(targetLocalPosition.x + (contentExtents.xMax / transform.lossyScale.x) < boundExtents.xMax / transform.lossyScale.x)
						target.transform.localPosition -= (target.transform.localPosition - new Vector3(boundExtents.xMax / transform.lossyScale.x - contentExtents.xMax / transform.lossyScale.x, targetLocalPosition.y, targetLocalPosition.z)) * smoothing;
				}
				
				if(paginateY)
				{
					// Adding half a page before flooring rounds to the nearest page: with height
					// 4, y 5.9 gives page 1 and y 6.1 gives page 2. With content 10 high, max is
					// floor(2.5) − 1 = 1, so the target eases toward y 0 or 4.
					int page = Mathf.FloorToInt((targetLocalPosition.y + boundExtents.height * 0.5f) / boundExtents.height);
					int max = Mathf.FloorToInt(contentExtents.height / boundExtents.height) - 1;
					
					page = Mathf.Clamp(page, 0, max);
					
					target.transform.localPosition -= (target.transform.localPosition - new Vector3(targetLocalPosition.x, boundExtents.height * page, targetLocalPosition.z)) * smoothing;
				}
				
				if(paginateX)
				{
					int page = Mathf.FloorToInt((targetLocalPosition.x + boundExtents.width * 0.5f) / boundExtents.width);
					int max = Mathf.FloorToInt(contentExtents.width / boundExtents.width) - 1;
					
					page = Mathf.Clamp(page, 0, max);
					
					target.transform.localPosition -= (target.transform.localPosition - new Vector3(boundExtents.width * page, targetLocalPosition.y, targetLocalPosition.z)) * smoothing;
				}
			}
		}
		
		if(test3)
		{
			if(!softX)
			{
				// Non-soft axes snap straight to the edge. The lower-edge check runs second, so
				// content smaller than the bounds ends with its left (or bottom) edge on the
				// bounds' edge.
				if(targetLocalPosition.x + (contentExtents.xMax / transform.lossyScale.x) < boundExtents.xMax / transform.lossyScale.x)
					target.transform.localPosition = new Vector3(boundExtents.xMax / transform.lossyScale.x - contentExtents.xMax / transform.lossyScale.x, targetLocalPosition.y, targetLocalPosition.z);
					
				if(targetLocalPosition.x + (contentExtents.xMin / transform.lossyScale.x) > boundExtents.xMin / transform.lossyScale.x)
					target.transform.localPosition = new Vector3(boundExtents.xMin / transform.lossyScale.x - contentExtents.xMin / transform.lossyScale.x, targetLocalPosition.y, targetLocalPosition.z);
			}
			
			if(!softY)
			{
				if(targetLocalPosition.y + (contentExtents.yMax / transform.lossyScale.y) < boundExtents.yMax / transform.lossyScale.y)
					target.transform.localPosition = new Vector3(targetLocalPosition.x, boundExtents.yMax / transform.lossyScale.y - contentExtents.yMax / transform.lossyScale.y, targetLocalPosition.z);
					
				if(targetLocalPosition.y + (contentExtents.yMin / transform.lossyScale.y) > boundExtents.yMin / transform.lossyScale.y)
					target.transform.localPosition = new Vector3(targetLocalPosition.x, boundExtents.yMin / transform.lossyScale.y - contentExtents.yMin / transform.lossyScale.y, targetLocalPosition.z);
			}
		}
	}
	
	public void ScrollToTop()
	{
		if(test4)
			target.transform.localPosition = new Vector3(targetLocalPosition.x, boundExtents.yMax - contentExtents.yMax, targetLocalPosition.z);
	}
	
	public void ScrollToPos(float per)
	{
		if(test5)
			target.transform.localPosition = new Vector3(boundExtents.xMin + (boundExtents.xMax - contentExtents.xMax) * per, targetLocalPosition.y, targetLocalPosition.z);
	}

	
	public void ScrollBy(float x, float y, float momentumX, float momentumY)
	{
		if(test6)
		{
			// Sets the momentum that LateUpdate then decays, and moves at once through the
			// two-argument overload.
			this.momentumX = momentumX;
			this.momentumY = momentumY;
			
			ScrollBy(x,y);
		}
	}
	
	public void ScrollBy(float x, float y)
	{
		if(test7)
		{
			// Moves in world space so world-unit drag offsets apply directly; a locked axis gets
			// zero.
			target.transform.position += new Vector3(lockX ? 0 : x, lockY ? 0 : y, 0);
			
			// Clamping right after the move keeps non-soft axes from ever resting past an edge.
			if(!softX)
			{
				if(targetLocalPosition.x + (contentExtents.xMax / transform.lossyScale.x) < boundExtents.xMax / transform.lossyScale.x)
					target.transform.localPosition = new Vector3(boundExtents.xMax / transform.lossyScale.x - contentExtents.xMax / transform.lossyScale.x, targetLocalPosition.y,targetLocalPosition.z);
					
				if(targetLocalPosition.x + (contentExtents.xMin / transform.lossyScale.x) > boundExtents.xMin / transform.lossyScale.x)
					target.transform.localPosition = new Vector3(boundExtents.xMin / transform.lossyScale.x - contentExtents.xMin / transform.lossyScale.x, targetLocalPosition.y, targetLocalPosition.z);
			}
			
			if(!softY)
			{
				if(targetLocalPosition.y + (contentExtents.yMax / transform.lossyScale.y) < boundExtents.yMax / transform.lossyScale.y)
					target.transform.localPosition = new Vector3(targetLocalPosition.x, boundExtents.yMax / transform.lossyScale.y - contentExtents.yMax / transform.lossyScale.y, targetLocalPosition.z);
					
				if(targetLocalPosition.y + (contentExtents.yMin / transform.lossyScale.y) > boundExtents.yMin / transform.lossyScale.y)
					target.transform.localPosition = new Vector3(targetLocalPosition.x, boundExtents.yMin / transform.lossyScale.y - contentExtents.yMin / transform.lossyScale.y, targetLocalPosition.z);
			}
		}
	}
	
	public void ScrollToVertical(float multi)
	{
		if(test8)
			target.transform.localPosition = new Vector3(targetLocalPosition.x, boundExtents.yMax - contentExtents.yMax + (contentExtents.height * multi), targetLocalPosition.z);
	}
    void Update()
    {
		// Draws the bounds in red around this object and the content in blue around the target, as
		// Scene view lines; debug must also be true.
		if(test9)
		{
	    if (debug == false)
	        return;
	
	    Color debugColour = new Color(1,0,0,1);
	
	    Debug.DrawLine(transform.position +  new Vector3(boundExtents.xMin, boundExtents.yMin), transform.position + new Vector3(boundExtents.xMax, boundExtents.yMin), debugColour);
	    Debug.DrawLine(transform.position +  new Vector3(boundExtents.xMax, boundExtents.yMin), transform.position + new Vector3(boundExtents.xMax, boundExtents.yMax), debugColour);
	    Debug.DrawLine(transform.position +  new Vector3(boundExtents.xMax, boundExtents.yMax), transform.position + new Vector3(boundExtents.xMin, boundExtents.yMax), debugColour);
	    Debug.DrawLine(transform.position +  new Vector3(boundExtents.xMin, boundExtents.yMax), transform.position + new Vector3(boundExtents.xMin, boundExtents.yMin), debugColour);
	
	    debugColour = new Color(0,0,1,1);
	
	    Debug.DrawLine(targetWorldPosition +  new Vector3(contentExtents.xMin, contentExtents.yMin), targetWorldPosition + new Vector3(contentExtents.xMax, contentExtents.yMin), debugColour);
	    Debug.DrawLine(targetWorldPosition +  new Vector3(contentExtents.xMax, contentExtents.yMin), targetWorldPosition + new Vector3(contentExtents.xMax, contentExtents.yMax), debugColour);
	    Debug.DrawLine(targetWorldPosition +  new Vector3(contentExtents.xMax, contentExtents.yMax), targetWorldPosition + new Vector3(contentExtents.xMin, contentExtents.yMax), debugColour);
	    Debug.DrawLine(targetWorldPosition +  new Vector3(contentExtents.xMin, contentExtents.yMax), targetWorldPosition + new Vector3(contentExtents.xMin, contentExtents.yMin), debugColour);
		}
	}
}
