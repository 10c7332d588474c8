/*
 * Opens the helper popup. Once the window exists, it sets TimeJH's time scale to 0 when pauseTime
 * is true, then fills the window's texts for the given helper type.
 */
using UnityEngine;

public class HelperPopupManager {
	public enum HelperType
	{
		FIRST_UPGRADE,
		FIRST_CAR,
		PRESS_BOOST,
		PRESS_BRAKES,
		FIRST_CAR_WITH_AIR_BRAKES
	}
	
	public static void ShowHelperPopup(HelperType helperType, bool pauseTime)
	{		
		CorePopupCreator.ShowPopup<HelperPopupWindow> ("HelperPopupWindow", delegate(HelperPopupWindow window) {

			if(window == null)
				return;

			if(pauseTime)
				TimeJH.SetTimeScale(0f);
			window.SetTexts(helperType);
			});
	}
}
