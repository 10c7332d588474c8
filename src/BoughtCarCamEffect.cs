/*
 * Plays a showcase after a car is bought. The camera object glides linearly to a scene marker, the
 * car model revs three times with the engine upgrade sound at three set volumes, and the camera
 * then glides to a finished position. The coroutine is started by name, from the inspector test
 * toggle in Update or by another component. playingEffect is true while it runs.
 */
using UnityEngine;
using System.Collections;

public class BoughtCarCamEffect : MonoBehaviour {

	public bool testBoughtCarAnim;
	[HideInInspector]
	public bool playingEffect;
	
	public float yieldBetweenRevs;
	public float volume1;
	public float volume2;
	public float volume3;
	
	public GameObject cameraGoToMove;
	private Transform boughtCarCamPosStarted;
	public Transform boughtCarCamPosFinished;
	
	public float timeToAnimateCam;
	public float finalDelay;
	
	public LoadCarModels loadCarModels;
	public UpgradeSoundClips upgradeSoundClips;
	public RotateCamera rotateCamera;
	public DragRotate dragRotate;
	
	void Update () {
		// The test toggle clears itself, so setting it starts the effect once.
		if(testBoughtCarAnim){
			testBoughtCarAnim = false;
			StartCoroutine("PerformCameraEffect");
		}
	}
	
	public IEnumerator PerformCameraEffect(){
		dragRotate.allowFreeRotation = false;
		// The start point is found by name on every run, so an object called BoughtCarCamPos must
		// exist in the scene.
		boughtCarCamPosStarted = GameObject.Find("BoughtCarCamPos").transform;
		playingEffect = true;
		iTween.MoveTo(cameraGoToMove, iTween.Hash("position",boughtCarCamPosStarted.position, "time", timeToAnimateCam, "islocal", false, "easetype", iTween.EaseType.linear));
		yield return new WaitForSeconds(timeToAnimateCam);
		loadCarModels.carGo.animation.Play("CarRev");
		upgradeSoundClips.PlaySound(upgradeSoundClips.engineUpgradeSound, volume1);
		// The gap between revs is the clip length scaled by yieldBetweenRevs; a 2 s clip with 0.5
		// waits 1 s.
		yield return new WaitForSeconds(upgradeSoundClips.engineUpgradeSound.length * yieldBetweenRevs);
		loadCarModels.carGo.animation.Play("CarRev");
		upgradeSoundClips.PlaySound(upgradeSoundClips.engineUpgradeSound, volume2);
		yield return new WaitForSeconds(upgradeSoundClips.engineUpgradeSound.length * yieldBetweenRevs);
		loadCarModels.carGo.animation.Play("CarRev");
		upgradeSoundClips.PlaySound(upgradeSoundClips.engineUpgradeSound, volume3);
		yield return new WaitForSeconds(finalDelay);
		iTween.MoveTo(cameraGoToMove, iTween.Hash("position",boughtCarCamPosFinished.position, "time", timeToAnimateCam, "islocal", false, "easetype", iTween.EaseType.linear));
		// Cleared as soon as the return move is started, not when it ends, because iTween.MoveTo
		// does not wait for the move.
		playingEffect = false;
	}
}
