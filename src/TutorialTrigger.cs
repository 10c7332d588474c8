/*
 * Trigger volume that asks the scene's TutorialManager to show the tutorials ticked on it when the
 * player's car enters.
 */
using UnityEngine;

public class TutorialTrigger : MonoBehaviour {

	public bool boostLandingTutorialTrigger;
	public bool brakesBtnTutorialTrigger;
	public bool boostBtnTutorialTrigger;
	
	private TutorialManager tutorialManager;
	
	private void Start() {
		// Looked up once; if the manager is absent, the field stays null and the scene check on
		// entry skips every call.
		if(GameObject.Find("TutorialManager")!=null) {
			tutorialManager = GameObject.Find("TutorialManager").GetComponent<TutorialManager>();
		}
	}
	
	private void OnTriggerEnter(Collider other) {
		// The car is recognised by its parent's name, and several ticked flags fire several
		// tutorials in turn.
		if (!other.isTrigger && other.transform.parent!=null && other.transform.parent.name=="PlayersCar" && GameObject.Find("TutorialManager")!=null) { //!other.isTrigger so that a trigger collider on the car doesn't start the tutorial
			if (boostLandingTutorialTrigger) {
				tutorialManager.ShowTutorial(TutorialManager.tutorialType.BOOST_LANDING, true);
			}
			if (brakesBtnTutorialTrigger) {
				tutorialManager.ShowTutorial(TutorialManager.tutorialType.BRAKES_BTN, true);
			}
			if (boostBtnTutorialTrigger) {
				tutorialManager.ShowTutorial(TutorialManager.tutorialType.BOOST_BTN, true);
			}
		}
	}
	
}
