/*
 * Handles the upgrade popup's buttons. The window is cached in Start, so CloseBtnPressed relies on
 * Start having run.
 */
using UnityEngine;

public class UpgradesPopupButtonHandler : MonoBehaviour {
	private UpgradesPopupWindow popupWindow;


	void Start()
	{
		popupWindow = WindowManager.defaultManager.getWindowOfType<UpgradesPopupWindow>();
	}
	
	public void CloseBtnPressed()
	{
		popupWindow.OpenUpgradesButtonsOnCarSelectAfterClosingPopup();
		CorePopupCreator.HidePopup();
	}
	
	public void UpgradeBtnPressed()
	{
		// Only when the spend succeeds is the popup hidden, the upgrade applied, and the popup
		// reopened with the same static car and upgrade type so it shows the new state.
		if(CoinsManager.instance.RequestExpendableSpend(UpgradesPopupWindow.priceForUpgrade, 0f))
		{
			CorePopupCreator.HidePopup();
			UpgradesPurchaseManager.Upgrade(UpgradesPopupWindow.carSelected, UpgradesPopupWindow.upgradeType);
			
			CorePopupCreator.ShowPopup<UpgradesPopupWindow> ("UpgradesPopupWindow", delegate(UpgradesPopupWindow window) {
				
				if(window == null)
					return;
				
				Debug.Log("window closed then reopened = " + window);
				window.SetUpgradeTypeAndCarSelected(UpgradesPopupWindow.upgradeType, UpgradesPopupWindow.carSelected);
				});
		}
	}
	
	public void GiveCoinsBtnPressed()
	{
		Debug.LogError("Removed this now");
	}
}
