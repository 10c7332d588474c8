/*
 * Opens and closes popup windows through the default window manager. Global camera input is turned
 * off while a popup is being shown and turned back on when it is hidden.
 */
using UnityEngine;

public class CorePopupCreator : Window
{	
	
	public static void ShowPopup<T>(string nameOfPopupSceneToLoad, WindowManager.onWindowLoadComplete<T> onLoaded) where T : CorePopupCreator
	{
		// While another window is still loading, the callback gets null and nothing is loaded, so
		// callers must handle a null popup.
		if(WindowManager.defaultManager.isLoading)
		{
			if(onLoaded != null)
			{
				onLoaded(null);
			}
			return;
		}
		
		GlobalCameraInputHandler.SetEnabled(false);
		// Every camera input handler drops its pending inputs, so a touch begun before the popup
		// does not carry over into it.
		GlobalCameraInputHandler.FindAll((obj) => true).ForEach((obj) => { obj.ClearInputs(); });
		
		WindowManager.defaultManager.LoadWindow<T>(nameOfPopupSceneToLoad, onLoaded);
	}

	public static void HidePopup()
	{
		// Input is re-enabled even when no popup is found to close.
		GlobalCameraInputHandler.SetEnabled(true);
		CorePopupCreator popup = WindowManager.defaultManager.getWindowOfType<CorePopupCreator>();
		print ("Hiding: " + popup);
		if(popup != null)
		{
			popup.Close ();
		}
	}
	
	
	
}
