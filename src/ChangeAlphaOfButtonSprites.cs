/*
 * Drives the inherited alpha switch from button input: a press makes the sprites fully visible,
 * and a release, the pointer leaving or a cancel fades them back to the unpressed alpha.
 */
using UnityEngine;

public class ChangeAlphaOfButtonSprites : ChangeAlphaOfGeekSprites {

	InputElement button;

	protected override void Awake()
	{
		base.Awake();
		button = gameObject.GetComponent<InputElement>();
	}

	/// <summary>
	/// Unity runs Awake before OnEnable, so the button has already been looked up here;
	/// unsubscribing in OnDisable keeps repeated enables from stacking handlers.
	/// </summary>
	void OnEnable() 
	{
		if(button)
		{
			button.inputAction += HandleInputAction;
		}
	}

	void OnDisable() 
	{
		if(button)
		{
			button.inputAction -= HandleInputAction;
		}
	}

	private void HandleInputAction(InputElement element, InputElement.InputAction action, IInput input)
	{
		if (action == InputElement.InputAction.DOWN)
		{
			foreach(GeekSprite gs in geekSpritesToChangeAlpha)
			{
				ChangeVisualState(State.ACTIVE);
			}
		}
		else if (action == InputElement.InputAction.UP || action == InputElement.InputAction.OUT)
		{
			foreach(GeekSprite gs in geekSpritesToChangeAlpha)
			{
				ChangeVisualState(State.INACTIVE);
			}
		}
		else if(action == InputElement.InputAction.CANCELLED)
		{
			foreach(GeekSprite gs in geekSpritesToChangeAlpha)
			{
				ChangeVisualState(State.INACTIVE);
			}
		}
	}
}
