/*
 * Forwards the helper popup's close button to HelperPopupButtonHandler when the press is released;
 * the listener is attached only while this component is enabled.
 */
using UnityEngine;

public class HelperPopupButtonListener : MonoBehaviour {
	
	// InputElements related to buttons
	public InputElement close;
	
	public HelperPopupButtonHandler helperPopupButtonHandler;
	
	void OnEnable()
	{
		close.inputAction += CloseBtn;
	}
	
	void OnDisable()
	{
		close.inputAction -= CloseBtn;
	}
	
	void CloseBtn(InputElement element, InputElement.InputAction action, IInput input)
	{
		if(action == InputElement.InputAction.UP)
		{
			helperPopupButtonHandler.CloseBtnPressed();
		}
	}
}
