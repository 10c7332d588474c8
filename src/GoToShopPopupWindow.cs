/*
 * Asks the player whether to open the shop, with global camera input turned off while the popup is
 * enabled and back on when it is disabled. Yes hides the popup and opens the IapWindow, calling
 * RemoveStoreText on it; No only hides the popup.
 */
using UnityEngine;

public class GoToShopPopupWindow : CorePopupCreator {

	public InputElement yesBtn;
	public InputElement noBtn;
	
	private void OnEnable() {
		yesBtn.inputAction += YesBtn;
		noBtn.inputAction += NoBtn;
		GlobalCameraInputHandler.SetEnabled(false);
	}
	private void OnDisable() {
		yesBtn.inputAction -= YesBtn;
		noBtn.inputAction -= NoBtn;
		GlobalCameraInputHandler.SetEnabled(true);
	}
	protected override void Start() {
		base.Start();
		DontDestroyOnLoad(gameObject);
	}
	public override void OnClose() {
		base.OnClose();
	}
	void YesBtn(InputElement element, InputElement.InputAction action, IInput input) {
		if(action == InputElement.InputAction.DOWN) {
		
			print("YesBtn pressed");
			HidePopup();
		
			// If the window manager is already loading, Yes only hides the popup and no store
			// window is requested.
			if(!WindowManager.defaultManager.isLoading) {
			WindowManager.defaultManager.LoadWindow<IapWindow>("IapWindow", delegate(IapWindow iapWindow) {
				iapWindow.RemoveStoreText();
			});}
		}
	}
	void NoBtn(InputElement element, InputElement.InputAction action, IInput input) {
		if(action == InputElement.InputAction.DOWN) {
			print("NoBtn pressed");
			HidePopup();
		}
	}
}
