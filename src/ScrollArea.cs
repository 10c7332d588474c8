/*
 * Scrolls a target transform inside a rectangular viewport, applying drag offsets, decaying
 * momentum, soft or hard edge limits and optional snapping to whole pages. Each LateUpdate first
 * measures boundExtents (the viewport) and contentExtents from anchor transforms, as offsets from
 * this object's world position; outside play mode it stops there, so the rectangles stay current
 * in the editor. While playing and not anchored, momentum, soft edges and paging run, but hard
 * edges are enforced every frame. ScrollTouchArea drives it by setting isAnchored and momentumY
 * and by calling ScrollBy.
 */
using UnityEngine;

	[ExecuteInEditMode]
	public class ScrollArea : MonoBehaviour {

		public Vector3 movement = Vector3.zero;
		/// <summary>
		/// This is the fraction of the remaining distance to a soft-edge or page goal covered per
		/// frame; at 0.1 a 10-unit gap shrinks to 9 after one frame.
		/// </summary>
		public float smoothing = .1f;
		/// <summary>
		/// Per-frame multiplier on momentum; at 0.98, a momentum of 0.1 falls to about 0.036 after
		/// 50 frames.
		/// </summary>
		public float momentumReduction = .98f;

		/// <summary>
		/// lockX and lockY drop that axis from ScrollBy; softX and softY choose between easing back
		/// past an edge and snapping to it.
		/// </summary>
		public bool lockX = true;
		public bool lockY = false;
		public bool softX = false;
		public bool softY = true;

		public bool paginateY = false;
		public bool paginateX = false;

		public bool debug = true;
		
		/// <summary>
		/// True while a drag holds the content; it suspends momentum, soft edges and paging, but
		/// not hard edges.
		/// </summary>
		public bool isAnchored = false;

		public Transform target;

		public Transform boundsAnchorTL;
		public Transform boundsAnchorBR;

		public Transform contentAnchorTL;
		public Transform contentAnchorBR;

		/// <summary>
		/// Rectangles in world units relative to this object's position; each pair is refreshed
		/// every LateUpdate only when both of its anchors are set, otherwise it keeps its
		/// serialized value.
		/// </summary>
		public Rect boundExtents;
		public Rect contentExtents;

		/// <summary>
		/// Each frame this is decayed and then added to the target's world position through
		/// ScrollBy.
		/// </summary>
		public float momentumX = 0;
		public float momentumY = 0;

		Vector3 targetLocalPosition{ get{ return target.transform.localPosition; } }
		Vector3 targetWorldPosition{ get{ return target.transform.position; } }

		void LateUpdate () {

			// set bounds extents
			if (boundsAnchorTL != null && boundsAnchorBR != null) {

				// yMin comes from the bottom-right anchor and yMax from the top-left one, so the
				// height is positive when the top anchor sits above the bottom anchor.
				boundExtents.xMin = (boundsAnchorTL.position.x - transform.position.x);
				boundExtents.yMin = (boundsAnchorBR.position.y - transform.position.y);
				
				boundExtents.xMax = (boundsAnchorBR.position.x - transform.position.x);
				boundExtents.yMax = (boundsAnchorTL.position.y - transform.position.y);
				
			}
			
			// set content extents
			if (contentAnchorTL != null && contentAnchorBR != null) {

				contentExtents.xMin = (contentAnchorTL.position.x - transform.position.x);
				contentExtents.yMin = (contentAnchorBR.position.y - transform.position.y);
				
				contentExtents.xMax = (contentAnchorBR.position.x - transform.position.x);
				contentExtents.yMax = (contentAnchorTL.position.y - transform.position.y);
				
			}

			// only do relative stuff whilst playing
			if (Application.isPlaying == false) {
				return;
			}

			// check we are not being actively dragged
			if (!isAnchored) {
				
				// apply momentum
				momentumX *= momentumReduction;
				momentumY *= momentumReduction;
				ScrollBy(momentumX, momentumY);
				
				// handle actual edging and paging
				if (softY) {
					
					// bottom edge
					if (targetLocalPosition.y + (contentExtents.yMin / transform.lossyScale.y) > (boundExtents.yMin / transform.lossyScale.y)) {
						// The content bottom sits above the viewport bottom, so the target eases
						// toward the y where the two bottoms meet. Extents are divided by this
						// object's lossyScale to compare with the target's localPosition; with
						// scale 2, bound yMin -10 and content yMin -4, the goal y is -5 - (-2) =
						// -3.
						target.transform.localPosition -= ((target.transform.localPosition - new Vector3(targetLocalPosition.x, ((boundExtents.yMin / transform.lossyScale.y) - (contentExtents.yMin / transform.lossyScale.y)), targetLocalPosition.z)) * smoothing);
					}
					
					// top edge
					if (targetLocalPosition.y + (contentExtents.yMax / transform.lossyScale.y) < (boundExtents.yMax / transform.lossyScale.y)) {
						target.transform.localPosition -= ((target.transform.localPosition - new Vector3(targetLocalPosition.x, ((boundExtents.yMax / transform.lossyScale.y) - (contentExtents.yMax / transform.lossyScale.y)), targetLocalPosition.z)) * smoothing);
					}
					
				}
				
				if (softX) {
					
					// left edge
					if (targetLocalPosition.x + (contentExtents.xMin / transform.lossyScale.x) > (boundExtents.xMin / transform.lossyScale.x)) {
						target.transform.localPosition -= ((target.transform.localPosition - new Vector3(((boundExtents.xMin / transform.lossyScale.x) - (contentExtents.xMin / transform.lossyScale.x)), targetLocalPosition.y, targetLocalPosition.z)) * smoothing);
					}
					
					// right edge
					if (targetLocalPosition.x + (contentExtents.xMax / transform.lossyScale.x) < (boundExtents.xMax / transform.lossyScale.x)) {
						target.transform.localPosition -= ((target.transform.localPosition - new Vector3(((boundExtents.xMax / transform.lossyScale.x) - (contentExtents.xMax / transform.lossyScale.x)), targetLocalPosition.y, targetLocalPosition.z)) * smoothing);
					}
					
				}

				// do vertical paging
				if (paginateY) {
					
					// Adding half a page before flooring rounds to the nearest page: with height
					// 10, y 14 gives page 1 and y 16 gives page 2.
					int currentPage = Mathf.FloorToInt((targetLocalPosition.y + boundExtents.height * 0.5f) / boundExtents.height);
					// This is the number of whole pages the content holds, minus one; content 35
					// high in a viewport 10 high gives pages 0 to 2.
					int maxPage = Mathf.FloorToInt(contentExtents.height / boundExtents.height) - 1;

					currentPage = Mathf.Clamp(currentPage, 0, maxPage);

					// Each page sits one viewport height further along local y, and the target
					// eases toward that page's y with the same smoothing.
					target.transform.localPosition -= ((target.transform.localPosition - new Vector3(targetLocalPosition.x, boundExtents.height * currentPage, targetLocalPosition.z)) * smoothing);
					
				}
				
				// do horizontal paging
				if (paginateX) {
					
					int currentPage = Mathf.FloorToInt((targetLocalPosition.x + boundExtents.width * 0.5f) / boundExtents.width);
					int maxPage = Mathf.FloorToInt(contentExtents.width / boundExtents.width) - 1;

					currentPage = Mathf.Clamp(currentPage, 0, maxPage);

					target.transform.localPosition -= ((target.transform.localPosition - new Vector3(boundExtents.width * currentPage, targetLocalPosition.y, targetLocalPosition.z)) * smoothing);
					
				}
				
			}
			
			// handle hard edges
			if (!softX) {
				
				// right edge
				if (targetLocalPosition.x + (contentExtents.xMax / transform.lossyScale.x) < (boundExtents.xMax / transform.lossyScale.x)) {
					// Hard edges set the position outright, and this block also runs while
					// dragging, so content is not held past a hard edge.
					target.transform.localPosition = new Vector3(((boundExtents.xMax / transform.lossyScale.x) - (contentExtents.xMax / transform.lossyScale.x)), targetLocalPosition.y, targetLocalPosition.z);
				}
				
				// left edge
				if (targetLocalPosition.x + (contentExtents.xMin / transform.lossyScale.x) > (boundExtents.xMin / transform.lossyScale.x)) {
					target.transform.localPosition = new Vector3(((boundExtents.xMin / transform.lossyScale.x) - (contentExtents.xMin / transform.lossyScale.x)), targetLocalPosition.y, targetLocalPosition.z);
				}

			}

			if (!softY) {
				
				// top edge
				if (targetLocalPosition.y + (contentExtents.yMax / transform.lossyScale.y) < (boundExtents.yMax / transform.lossyScale.y)) {
					target.transform.localPosition = new Vector3(targetLocalPosition.x, (boundExtents.yMax / transform.lossyScale.y) - (contentExtents.yMax / transform.lossyScale.y), targetLocalPosition.z);
				}
				
				// bottom edge
				if (targetLocalPosition.y + (contentExtents.yMin / transform.lossyScale.y) > (boundExtents.yMin / transform.lossyScale.y)) {
					target.transform.localPosition = new Vector3(targetLocalPosition.x, (boundExtents.yMin / transform.lossyScale.y) - (contentExtents.yMin / transform.lossyScale.y), targetLocalPosition.z);
				}
				
			}
			
		}

		public void ScrollToTop() {
			
			// Aligns the content top with the viewport top, using the extents without the
			// lossyScale division that the edge checks apply.
			target.transform.localPosition = new Vector3(targetLocalPosition.x, boundExtents.yMax - contentExtents.yMax, targetLocalPosition.z);
			
		}
		
		public void ScrollToPos(float per) {
			
			// Sets x from the fraction per: 0 gives boundExtents.xMin, and 1 adds the full gap
			// between the viewport's and the content's right edges.
			target.transform.localPosition = new Vector3(boundExtents.xMin + ((boundExtents.xMax - contentExtents.xMax) * per), targetLocalPosition.y, targetLocalPosition.z);
			
		}
		
		/// <summary>
		/// Replaces the stored momentum rather than adding to it, then moves by x and y.
		/// </summary>
		public void ScrollBy (float x, float y, float momentumX, float momentumY) {
			this.momentumX = momentumX;
			this.momentumY = momentumY;
			ScrollBy(x, y);
		}
		
		public void ScrollBy(float x, float y){
			// The move happens in world space, unlike the local-space edge logic, and hard edges
			// are clamped at once so one large step cannot leave content past a hard edge.
			target.transform.position += new Vector3(lockX ? 0 : x,lockY ? 0 : y,0);

			if (!softX) {
				
				// right edge
				if (targetLocalPosition.x + (contentExtents.xMax / transform.lossyScale.x) < (boundExtents.xMax / transform.lossyScale.x)) {
					target.transform.localPosition = new Vector3(((boundExtents.xMax / transform.lossyScale.x) - (contentExtents.xMax / transform.lossyScale.x)), targetLocalPosition.y, targetLocalPosition.z);
				}
				
				// left edge
				if (targetLocalPosition.x + (contentExtents.xMin / transform.lossyScale.x) > (boundExtents.xMin / transform.lossyScale.x)) {
					target.transform.localPosition = new Vector3(((boundExtents.xMin / transform.lossyScale.x) - (contentExtents.xMin / transform.lossyScale.x)), targetLocalPosition.y, targetLocalPosition.z);
				}
				
			}
			
			if (!softY) {
				
				// top edge
				if (targetLocalPosition.y + (contentExtents.yMax / transform.lossyScale.y) < (boundExtents.yMax / transform.lossyScale.y)) {
					target.transform.localPosition = new Vector3(targetLocalPosition.x, (boundExtents.yMax / transform.lossyScale.y) - (contentExtents.yMax / transform.lossyScale.y), targetLocalPosition.z);
				}
				
				// bottom edge
				if (targetLocalPosition.y + (contentExtents.yMin / transform.lossyScale.y) > (boundExtents.yMin / transform.lossyScale.y)) {
					target.transform.localPosition = new Vector3(targetLocalPosition.x, (boundExtents.yMin / transform.lossyScale.y) - (contentExtents.yMin / transform.lossyScale.y), targetLocalPosition.z);
				}
				
			}
			
		}

		public void ScrollToVertical(float multi) {
			
			// Starts from the top-aligned y used by ScrollToTop and adds multi times the content
			// height; multi 0.5 raises the target's y by half the content height.
			target.transform.localPosition = new Vector3(targetLocalPosition.x, boundExtents.yMax - contentExtents.yMax + (contentExtents.height * multi), targetLocalPosition.z);
			
		}

		void Update () {
		
			// When debug is set, draws the viewport outline in red around this object and the
			// content outline in blue around the target's world position.
			if(!debug) {
				return;
			}
			
			// draw bound extents
			Color c = new Color(1,0,0,1);
			Debug.DrawLine(transform.position + new Vector3(boundExtents.xMin, boundExtents.yMin, 0), transform.position + new Vector3(boundExtents.xMax, boundExtents.yMin, 0), c);
			Debug.DrawLine(transform.position + new Vector3(boundExtents.xMax, boundExtents.yMin, 0), transform.position + new Vector3(boundExtents.xMax, boundExtents.yMax, 0), c);
			Debug.DrawLine(transform.position + new Vector3(boundExtents.xMax, boundExtents.yMax, 0), transform.position + new Vector3(boundExtents.xMin, boundExtents.yMax, 0), c);
			Debug.DrawLine(transform.position + new Vector3(boundExtents.xMin, boundExtents.yMax, 0), transform.position + new Vector3(boundExtents.xMin, boundExtents.yMin, 0), c);
			
			c = new Color(0,0,1,1);
			Debug.DrawLine(targetWorldPosition + new Vector3(contentExtents.xMin, contentExtents.yMin, 0), targetWorldPosition + new Vector3(contentExtents.xMax, contentExtents.yMin, 0), c);
			Debug.DrawLine(targetWorldPosition + new Vector3(contentExtents.xMax, contentExtents.yMin, 0), targetWorldPosition + new Vector3(contentExtents.xMax, contentExtents.yMax, 0), c);
			Debug.DrawLine(targetWorldPosition + new Vector3(contentExtents.xMax, contentExtents.yMax, 0), targetWorldPosition + new Vector3(contentExtents.xMin, contentExtents.yMax, 0), c);
			Debug.DrawLine(targetWorldPosition + new Vector3(contentExtents.xMin, contentExtents.yMax, 0), targetWorldPosition + new Vector3(contentExtents.xMin, contentExtents.yMin, 0), c);
            
		}

	}
