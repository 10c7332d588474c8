/*
 * Drives a pointer-style menu, placing one or two arrows beside the current MenuSelectorPoint and
 * reporting selections, "Back" and shoulder presses through events. A static stack of enabled
 * menus keeps only the newest one taking input: enabling a menu pauses all the others, and
 * disabling the top one resumes the one beneath. UpdateDirection turns changes in direction and
 * shoulderDirection into directionChange or a shoulder event. ChangePoint then moves the arrows
 * and sends Unhighlight and Highlight messages, carrying that directionChange, to the old and new
 * points' coreObj.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class MenuSelector : MonoBehaviour
{
	public delegate void ChangeShoulderDirection(DirectionChange direction);
	public delegate void SelectMenuItem(String itemId);

	protected DirectionChange shoulderDirectionChange;
	protected MenuSelectorPoint currentPoint;

	public GameObject leftPointer;
	public GameObject leftPointerArrow;
	public GameObject rightPointer;
	public GameObject rightPointerArrow;

	protected DirectionChange directionChange;

	public event SelectMenuItem onSelectMenuItem;
	public event ChangeShoulderDirection onChangeShoulderDirection;

	[HideInInspector]
	public bool isEnabled;

	protected Vector2 direction = Vector2.zero;
	protected Vector2 newDirection = Vector2.zero;
	protected Vector2 shoulderDirection = Vector2.zero;
	protected Vector2 newShoulderDirection = Vector2.zero;
	public List<MenuSelectorPoint> points = new List<MenuSelectorPoint>();


	protected Queue<MenuSelectorPoint> pointHistory = new Queue<MenuSelectorPoint>();

	/// <summary>
	/// Arrows are switched between layer 0 and this layer to take them in and out of view.
	/// </summary>
	protected int activeLayer = 12;

	protected float tweenDist = 0.8f;
	protected float startTime;
	protected bool hasDoneDelayedStart;

	/// <summary>
	/// Shared by all instances; the top entry is the most recently enabled menu still enabled, and
	/// every entry below it has been paused.
	/// </summary>
	private static Stack<MenuSelector> currentMenus = new Stack<MenuSelector>();

	protected virtual void Awake ()
	{
		Input.ResetInputAxes ();
		string[] joystickNames = Input.GetJoystickNames ();
		// Input starts enabled only when at least one joystick name is reported; otherwise
		// isEnabled keeps its default false until Resume is called.
		if (joystickNames.Length >= 1) {
			this.isEnabled = true;
		}
		if (this.leftPointerArrow != null) {
			this.leftPointerArrow.layer = 0;
		}
		if (this.rightPointerArrow != null) {
			this.rightPointerArrow.layer = 0;
		}
	}

	private void OnEnable() {
		foreach (MenuSelector currentMenu in currentMenus) {
			currentMenu.Pause();
		}
		currentMenus.Push(this);
	}

	private void OnDisable() {
		if (currentMenus.Peek() != this) {
			// A menu below the top is leaving, so the stack is rebuilt without it. Enumerating a
			// Stack runs top to bottom, and Reverse feeds the constructor bottom first, so the
			// remaining menus keep their order and the top stays on top.
			currentMenus = new Stack<MenuSelector>(currentMenus.Where(menu => menu != this).Reverse());
			return;
		}
		// The top menu is leaving, so the next one down becomes top and is resumed.
		currentMenus.Pop();
		if (currentMenus.Count > 0) {
			currentMenus.Peek().Resume();
		}
	}

	public void Pause () {
		Pause(true);
	}

	/// <summary>
	/// With isHide false, only input is switched off and both arrows stay on their current layers.
	/// </summary>
	public void Pause(bool isHide) {
		isEnabled = false;
		if (this.leftPointerArrow != null && isHide) {
			this.leftPointerArrow.layer = 0;
		}
		if (this.rightPointerArrow != null && isHide) {
			this.rightPointerArrow.layer = 0;
		}
	}

	public void Resume() {
		isEnabled = true;
		// Only the arrow sides the current point uses are restored; with no current point, both
		// arrows keep whatever layer they had.
		if (this.leftPointerArrow != null && this.currentPoint != null) {
			if (this.currentPoint.type == MenuSelectorPointType.LEFT || this.currentPoint.type == MenuSelectorPointType.BOTH) {
				this.leftPointerArrow.layer = this.activeLayer;
			}
		}
		if (this.rightPointerArrow != null && this.currentPoint != null) {
			if (this.currentPoint.type == MenuSelectorPointType.RIGHT || this.currentPoint.type == MenuSelectorPointType.BOTH) {
				this.rightPointerArrow.layer = this.activeLayer;
			}
		}
	}

	/// <summary>
	/// newDirection holds the last value seen, so only a change counts. For example, x going 0 to 1
	/// sets RIGHT, holding 1 does nothing, and returning to 0 records the 0 but leaves
	/// directionChange at RIGHT.
	/// </summary>
	protected virtual void UpdateDirection () {
		if (direction.x != newDirection.x) {
			newDirection.x = direction.x;
			if (direction.x != 0f) {
				directionChange = direction.x > 0f ? DirectionChange.RIGHT : DirectionChange.LEFT;
			}
		} else if (direction.y != newDirection.y) {
			newDirection.y = direction.y;
			if (direction.y != 0f) {
				directionChange = direction.y > 0f ? DirectionChange.UP : DirectionChange.DOWN;
			}
		}
		if (shoulderDirection.x != newShoulderDirection.x) {
			newShoulderDirection.x = shoulderDirection.x;
			if (shoulderDirection.x != 0f) {
				// The event fires once per press to a non-zero value, and shoulderDirectionChange
				// is set back to NONE right away.
				shoulderDirectionChange = newShoulderDirection.x > 0f ? DirectionChange.RIGHT : DirectionChange.LEFT;
				if (this.onChangeShoulderDirection != null) {
					this.onChangeShoulderDirection.Invoke(shoulderDirectionChange);
				}
				shoulderDirectionChange = DirectionChange.NONE;
			}
		}
	}

	public virtual void ChangePoint(string pointId) {
		ChangePoint(GetPointById(pointId));
	}

	public virtual void ChangePoint(MenuSelectorPoint newPoint) {
		// An unknown id from the string overload arrives here as null and leaves the current
		// point, arrows and history untouched.
		if (newPoint == null) {
			return;
		}
		if (currentPoint != null && currentPoint.coreObj != null) {
			// The old point is unhighlighted before currentPoint is replaced; DontRequireReceiver
			// lets coreObj lack the handler without an error.
			currentPoint.coreObj.SendMessage("Unhighlight", this.directionChange, SendMessageOptions.DontRequireReceiver);
		}
		currentPoint = newPoint;
		if (newPoint.parent != null) {
			gameObject.transform.parent = newPoint.parent;
		}
		// Both arrows are taken off activeLayer first, so a point that uses one side leaves no
		// arrow from the previous point showing on the other.
		if (leftPointerArrow != null) {
			leftPointerArrow.layer = 0;
		}
		if (rightPointerArrow != null) {
			rightPointerArrow.layer = 0;
		}
		if (currentPoint.type == MenuSelectorPointType.LEFT || currentPoint.type == MenuSelectorPointType.BOTH) {
			leftPointerArrow.layer = activeLayer;
			// Only x and y are copied from the point's anchor, so each pointer keeps its own
			// depth.
			Vector3 leftPointerPosition = leftPointer.transform.position;
			leftPointerPosition.x = currentPoint.leftPos.position.x;
			leftPointerPosition.y = currentPoint.leftPos.position.y;
			leftPointer.transform.position = leftPointerPosition;
		}
		if (currentPoint.type == MenuSelectorPointType.RIGHT || currentPoint.type == MenuSelectorPointType.BOTH) {
			rightPointerArrow.layer = activeLayer;
			Vector3 rightPointerPosition = rightPointer.transform.position;
			rightPointerPosition.x = currentPoint.rightPos.position.x;
			rightPointerPosition.y = currentPoint.rightPos.position.y;
			rightPointer.transform.position = rightPointerPosition;
		}
		pointHistory.Enqueue(newPoint);
		if (currentPoint.coreObj != null) {
			currentPoint.coreObj.SendMessage("Highlight", this.directionChange, SendMessageOptions.DontRequireReceiver);
		}
	}

	protected void GoBack() {
		if (this.onSelectMenuItem != null) {
			this.onSelectMenuItem.Invoke ("Back");
		}
	}

	protected virtual void SelectPoint() {
		if (this.onSelectMenuItem != null) {
			// With no point chosen yet, listeners receive "Default" instead of an id.
			this.onSelectMenuItem.Invoke(currentPoint == null ? "Default" : currentPoint.id);
		}
	}

	/// <summary>
	/// Linear search: with duplicate ids the first in the list wins, and no match returns null.
	/// </summary>
	protected MenuSelectorPoint GetPointById (String id) {
		foreach (MenuSelectorPoint current in points) {
			if (current.id == id) {
				return current;
			}
		}
		return null;
	}

}
