/*
 * Opens or closes the login overlay and records its state in a static flag. Global camera input is
 * off while the overlay is open and back on once it closes.
 */
using UnityEngine;

public static class OpenDallenexLoginPage {
	
	 
	
	/// <summary>
	/// This flag is only changed by ChangeDallenexOverlayState.
	/// </summary>
	public static bool dallenexLoginWindowOpen;
	
	public static void ChangeDallenexOverlayState(bool openTheWindow)
	{		
		if(openTheWindow)
		{
			DallenexOverlay.Open();
			dallenexLoginWindowOpen = true;
			GlobalCameraInputHandler.SetEnabled(false);
			Debug.Log("Disabling GlobalCameraInputHandler");
		}
		else
		{
			DallenexOverlay.Close();
			dallenexLoginWindowOpen = false;
			GlobalCameraInputHandler.SetEnabled(true);
			Debug.Log("Enabling GlobalCameraInputHandler");
		}
		Debug.LogWarning("Dallenex window open = " + openTheWindow);
	}
}
