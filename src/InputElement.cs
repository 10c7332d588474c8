using UnityEngine;

/// <summary>
/// A touchable element: a collider's object (or one of its parents) that a CameraInputHandler finds
/// under an input and tells what the input does on it.
/// </summary>
public class InputElement : MonoBehaviour
{
	public enum InputAction
	{
		DOWN,
		UP,
		MOVE,
		OUT,
		CANCELLED,

		// The click: the input let go on the element it went down on (a drag that stays on it too:
		// listeners that want a tap ask IInput.IsConsideredClick()). The game's files spell it in
		// several ways; every spelling is that release itself, raised once, so a listener of any of
		// them answers a tap once.
		CLICK = UP,
		PRESS = UP,
		TAP = UP,
		TOUCH_UP = UP,
		Select = UP,
		PressInside = UP,
		OnClicked = UP
	}

	public delegate void OnInputAction(InputElement element, InputElement.InputAction action, IInput input);
	public event OnInputAction inputAction;

	/// <summary>
	/// When the input slides off this element: true raises OUT and lets the input go (no UP follows);
	/// false keeps tracking it (MOVE, then UP wherever it is let go).
	/// </summary>
	public bool removeOnOut = true;

	public void RaiseInputAction(InputAction action, IInput input)
	{
		if (inputAction != null)
		{
			inputAction(this, action, input);
		}
	}
}
