using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sits on a camera and turns the mouse and the touches into inputs: each input is cast into the
/// scene through the camera (its culling mask), and the InputElement on the collider it hits (or on
/// a parent of it) is told DOWN, MOVE, OUT, UP (the click) or CANCELLED. Every action is also raised
/// on this handler's own inputAction, with the element or null, for listeners of any input (a text
/// field ends its editing on any DOWN).
/// </summary>
public class CameraInputHandler : MonoBehaviour
{
	public event InputElement.OnInputAction inputAction;

	private const int MOUSE_ID = 0;

	private MouseInput mouseInput;
	private Dictionary<int, TouchInput> touchInputs = new Dictionary<int, TouchInput>();

	protected virtual void Awake()
	{
	}

	protected virtual void OnDestroy()
	{
	}

	private void OnDisable()
	{
		ClearInputs();
	}

	private void Update()
	{
		if (Input.touchCount > 0 || touchInputs.Count > 0)
		{
			HandleTouches();
		}
		else
		{
			HandleMouse();
		}
	}

	private void HandleMouse()
	{
		if (Input.GetMouseButtonDown(0))
		{
			if (mouseInput != null)
			{
				End(mouseInput, InputElement.InputAction.CANCELLED);
			}
			mouseInput = new MouseInput(MOUSE_ID, this);
			Begin(mouseInput);
		}
		else if (mouseInput != null && Input.GetMouseButton(0))
		{
			Move(mouseInput);
		}

		if (mouseInput != null && (Input.GetMouseButtonUp(0) || !Input.GetMouseButton(0)))
		{
			MouseInput released = mouseInput;
			mouseInput = null;
			End(released, InputElement.InputAction.UP);
		}
	}

	private void HandleTouches()
	{
		List<int> seen = new List<int>();
		foreach (Touch touch in Input.touches)
		{
			if (!enabled)
			{
				// a listener switched this handler off (and cleared it)
				return;
			}
			seen.Add(touch.fingerId);
			TouchInput input;
			touchInputs.TryGetValue(touch.fingerId, out input);

			if (touch.phase == TouchPhase.Began)
			{
				if (input != null)
				{
					touchInputs.Remove(touch.fingerId);
					End(input, InputElement.InputAction.CANCELLED);
				}
				input = new TouchInput(touch, this);
				touchInputs[touch.fingerId] = input;
				Begin(input);
				continue;
			}
			if (input == null)
			{
				// went down while this handler was off or cleared: not ours
				continue;
			}

			input.SetTouch(touch);
			if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
			{
				touchInputs.Remove(touch.fingerId);
				End(input, touch.phase == TouchPhase.Ended ? InputElement.InputAction.UP : InputElement.InputAction.CANCELLED);
			}
			else
			{
				Move(input);
			}
		}

		// fingers that went away unseen
		foreach (int id in new List<int>(touchInputs.Keys))
		{
			TouchInput lost;
			if (!seen.Contains(id) && touchInputs.TryGetValue(id, out lost))
			{
				touchInputs.Remove(id);
				End(lost, InputElement.InputAction.CANCELLED);
			}
		}
	}

	/// <summary>Lets go of every input being tracked, telling their elements CANCELLED.</summary>
	public void ClearInputs()
	{
		List<BaseInput> cleared = new List<BaseInput>(touchInputs.Values);
		if (mouseInput != null)
		{
			cleared.Add(mouseInput);
		}
		touchInputs.Clear();
		mouseInput = null;

		foreach (BaseInput input in cleared)
		{
			End(input, InputElement.InputAction.CANCELLED);
		}
	}

	private void Begin(BaseInput input)
	{
		input.element = ElementAt(input.GetPosition());
		Raise(input.element, InputElement.InputAction.DOWN, input);
	}

	private void Move(BaseInput input)
	{
		if (!input.UpdateMovement())
		{
			return;
		}
		InputElement element = Tracked(input);
		if (element != null && element.removeOnOut && ElementAt(input.GetPosition()) != element)
		{
			input.element = null;
			Raise(element, InputElement.InputAction.OUT, input);
			return;
		}
		Raise(element, InputElement.InputAction.MOVE, input);
	}

	private void End(BaseInput input, InputElement.InputAction action)
	{
		input.UpdateMovement();
		InputElement element = Tracked(input);
		input.element = null;
		if (action == InputElement.InputAction.UP && element != null && element.removeOnOut && ElementAt(input.GetPosition()) != element)
		{
			// let go off the element: it slid off on this last frame
			action = InputElement.InputAction.OUT;
		}
		Raise(element, action, input);
	}

	private InputElement Tracked(BaseInput input)
	{
		if (input.element == null)
		{
			// a destroyed element compares equal to null: drop it for good
			input.element = null;
		}
		return input.element;
	}

	private void Raise(InputElement element, InputElement.InputAction action, BaseInput input)
	{
		if (element != null)
		{
			element.RaiseInputAction(action, input);
		}
		if (inputAction != null)
		{
			inputAction(element, action, input);
		}
	}

	/// <summary>The element under a screen position, as this camera sees it.</summary>
	private InputElement ElementAt(Vector2 screenPosition)
	{
		Camera cam = GetComponent<Camera>();
		if (cam == null)
		{
			return null;
		}
		RaycastHit hit;
		if (!Physics.Raycast(cam.ScreenPointToRay(new Vector3(screenPosition.x, screenPosition.y, 0)), out hit, Mathf.Infinity, cam.cullingMask))
		{
			return null;
		}
		for (Transform t = hit.collider.transform; t != null; t = t.parent)
		{
			InputElement element = t.GetComponent<InputElement>();
			if (element != null)
			{
				return element;
			}
		}
		return null;
	}
}
