/*
 * Sets the global time scale and by default scales the physics step with it: base 0.03 and scale
 * 0.5 give fixedDeltaTime 0.015.
 */
using UnityEngine;

public class TimeJH : MonoBehaviour {

	public static void SetTimeScale(float timeScaleToSet){
		SetTimeScale(0.03f,timeScaleToSet,true);
	}
	public static void SetTimeScale(float baseDeltaTime,float timeScaleToSet){
		SetTimeScale(baseDeltaTime,timeScaleToSet,true);
	}
	public static void SetTimeScale(float baseDeltaTime,float timeScaleToSet,bool changeDeltaTime){
		Time.timeScale = timeScaleToSet;
			if(changeDeltaTime){
				Time.fixedDeltaTime = baseDeltaTime * Time.timeScale;
			}
		
	}
}
