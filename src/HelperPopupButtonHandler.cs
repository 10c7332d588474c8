/*
 * Closing the helper popup hides its body and title text renderers first, then hides the popup
 * itself.
 */
using UnityEngine;

public class HelperPopupButtonHandler : MonoBehaviour {
	
	public void CloseBtnPressed()
	{
		WindowManager.defaultManager.getWindowOfType<HelperPopupWindow>().bodyText.renderer.enabled = false;
		WindowManager.defaultManager.getWindowOfType<HelperPopupWindow>().titleText.renderer.enabled = false;
		CorePopupCreator.HidePopup();
	}
}
