/*
 * Turns pointer input on an InputElement into scrolling of the ScrollArea on the same object. A
 * press records the touch point, and each later event scrolls by the world-space distance moved
 * since the previous event while marking the area anchored. A release passes the last vertical
 * movement on as momentum. A BoxCollider, if present, is resized every frame to cover the area's
 * bounds.
 */
using UnityEngine;

	[RequireComponent(typeof(InputElement))]
	[RequireComponent(typeof(ScrollArea))]
	public class ScrollTouchArea : MonoBehaviour {

		public InputElement inputElement {
			get { return GetComponent<InputElement>(); }
		}

		public ScrollArea scrollArea {
			get { return GetComponent<ScrollArea>(); }
		}

		Vector3 worldStartPoint;

		BoxCollider boxCollider;

		Vector3 lastScrollPos;

		void Awake () {
			boxCollider = GetComponent<BoxCollider>();
		}

		void LateUpdate () {
				
			if(boxCollider != null) {
				// The bounds are in world units, so dividing by lossyScale gives the collider's
				// local size; the center offsets xMin and yMin by half of that size.
				boxCollider.size = new Vector3(scrollArea.boundExtents.width / transform.lossyScale.x, scrollArea.boundExtents.height / transform.lossyScale.y, 0.5f);
				boxCollider.center = new Vector3(scrollArea.boundExtents.xMin / transform.lossyScale.x + boxCollider.size.x * 0.5f, scrollArea.boundExtents.yMin / transform.lossyScale.y + boxCollider.size.y * 0.5f, 0.5f);
			}

		}

		void OnEnable () {
			inputElement.inputAction += HandleInputAction;
		}
		
		void OnDisable () {
			inputElement.inputAction -= HandleInputAction;
		}

		void HandleInputAction (InputElement element, InputElement.InputAction action, IInput input) {
						
			// get the world space touch position
			Vector3 worldTouch = input.GetInputCamera().camera.ScreenToWorldPoint(new Vector3(input.GetPosition().x, input.GetPosition().y, 0));
			
			// handle touch up state - process momentum
			if (action == InputElement.InputAction.UP || action == InputElement.InputAction.CANCELLED) {

				scrollArea.isAnchored = false;
				// Only vertical momentum is set, opposite in sign to the input's delta and scaled
				// by 0.002; a delta y of 100 gives -0.2.
				scrollArea.momentumY = -input.DeltaMovement().y * 0.002f;

			} else 
				
			// check for down state - note the start position
			if (action == InputElement.InputAction.DOWN) {
				lastScrollPos = worldTouch;
			} else {
				
				scrollArea.isAnchored = true;

				// get the movement needed
				Vector3 delta = (worldTouch - lastScrollPos);

				// scroll by the amount
				scrollArea.ScrollBy(delta.x, delta.y);

				// note position for next step
				lastScrollPos = worldTouch;

			}

		}

	}
