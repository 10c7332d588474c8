/*
 * Shows and hides one-time gameplay tutorials. Each type has its own objects and PlayerPrefs flag,
 * and a tutorial is shown only while its flag is 0. Hiding a tutorial sets the flag to 1, so later
 * calls for that type do nothing. While a tutorial is shown, time is slowed or paused and audio is
 * muted.
 */
using UnityEngine;

public class TutorialManager : MonoBehaviour {

	public GameObject boostLandingsTutorialGos;
	public bool boostLandingsTutorialActive;
	
	public GameObject[] boostBtnTutorialGos;
	public bool boostBtnTutorialActive;
	
	public GameObject brakesBtnTutorialGos;
	public bool brakesBtnTutorialActive;
	
	public GameObject okbtn;
	public GameObject okbtn_OverBoostBtn;
	
	public Animation arrowAnimation;
	
	public enum tutorialType {
		BOOST_LANDING,
		BOOST_BTN,
		BRAKES_BTN
	}
	
	public void ShowTutorial(tutorialType type, bool activate) {
		
		switch(type) {
			
			case tutorialType.BOOST_LANDING:
				if(PlayerPrefs.GetInt(PlayerPrefsStrings.SeenHelper_LandOnBoostZones, 0)==0) {
					boostLandingsTutorialGos.SetActiveRecursively(activate);
					boostLandingsTutorialActive=activate;
					SetOkBtn(activate);
					if (activate==false) { //so that next time the player won't be shown the tutorial 
						PlayerPrefs.SetInt(PlayerPrefsStrings.SeenHelper_LandOnBoostZones, 1);
					}
				}
				
				break;
				
			case tutorialType.BOOST_BTN:
				if(PlayerPrefs.GetInt(PlayerPrefsStrings.SeenHelper_PressBoost, 0)==0) {
					// Needs at least two entries in boostBtnTutorialGos, and both are toggled
					// together.
					boostBtnTutorialGos[0].SetActiveRecursively(activate);
					boostBtnTutorialGos[1].SetActiveRecursively(activate);
					boostBtnTutorialActive=activate;
					
					if (activate) {
						okbtn_OverBoostBtn.SetActiveRecursively(true);
						TimeJH.SetTimeScale(0.03f, 0.000000690f, false);
						// Speed is the inverse of the current time scale, so at a scale of 0.5 the
						// arrow clip plays at speed 2 and keeps its normal real-time pace.
						arrowAnimation["ArrowAnimate"].speed=1/Time.timeScale;
						AudioListener.volume=0;
					}
					if (activate==false) {
						AudioListener.volume=1;
                        TimeJH.SetTimeScale(0.03f, 1.0f, false);
						PlayerPrefs.SetInt(PlayerPrefsStrings.SeenHelper_PressBoost, 1);
					}
				}
				
				break;
				
			case tutorialType.BRAKES_BTN:
				// Also requires carSelectedPP() above 2, so with 2 or less the brakes tutorial
				// never shows and its flag stays 0.
				if(PlayerPrefs.GetInt(PlayerPrefsStrings.SeenHelper_PressBrakes, 0)==0
					&& StaticCarStats.instance.carSelectedPP()>2) {
					
					brakesBtnTutorialGos.SetActiveRecursively(activate);	
					brakesBtnTutorialActive=activate;
					SetOkBtn(activate);
					if (activate==false) {
						PlayerPrefs.SetInt(PlayerPrefsStrings.SeenHelper_PressBrakes, 1);
					}
				}
				
				break;
			
		}
		
	}
	
	
	/// <summary>
	/// Shared by the landing and brakes tutorials: toggles the OK button, pauses or restores time,
	/// and mutes or restores audio.
	/// </summary>
	private void SetOkBtn(bool activate) {
		okbtn.SetActiveRecursively(activate);	
		if (activate) {
			TimeJH.SetTimeScale(0.03f, 0f, false);
			AudioListener.volume=0;
		} else {
			TimeJH.SetTimeScale(0.03f, 1, false);
			AudioListener.volume=1;
		}
	}
	
}
