/*
 * Keeps a smoothed frame rate, enforces the target frame rate, and offers a turn-shadows-off popup
 * once when a track runs slowly.
 */
using UnityEngine;

public class FpsCounter : MonoBehaviour {
	
	public int count;
	public int yields = 10;
	public float smoothFPS = 30;
	public float smoothingFactor = .9f;
	public int targetFrameRate = 30;
	
	void Update () 
	{
		// Exponential average: 30, factor 0.9 and a 0.1 s frame give 30*0.9 + 10*0.1 = 28.
		smoothFPS = (smoothFPS * smoothingFactor + (1/Time.deltaTime) * (1 - smoothingFactor));
		if (Application.targetFrameRate != targetFrameRate){
	      	Application.targetFrameRate = targetFrameRate;
		}
			
		// A zero deltaTime gives 1/0 = infinity, which would stick in the average, so it is reset
		// to 30.
		if(smoothFPS == float.PositiveInfinity || smoothFPS == float.NegativeInfinity){
			smoothFPS = 30;
		}
		
		
		if(smoothFPS < 12 && PlayerPrefs.GetInt(PlayerPrefsStrings.AdvisedToTurnOffShadows,0) == 0 && WindowManager.defaultManager.getWindowOfType<VsWindow>() == null && WindowManager.defaultManager.getWindowOfType<TrackWindow>() != null){
            CorePopupCreator.ShowPopup<TurnShadowsOffPopup>("TurnShadowsOffPopup", delegate(TurnShadowsOffPopup window)
            {
				PlayerPrefs.SetInt(PlayerPrefsStrings.AdvisedToTurnOffShadows,1); //only run once
            });
		}
	}
}
