/*
 * Swaps the showroom car. The first request instantiates the chosen prefab at its matching
 * position. Later requests play the CarPlinth-Down clip forward on the current car, wait for the
 * clip's length, destroy that car and instantiate the new one. The new car plays the same clip
 * backwards from its end, speed -1, so it rises into view. Every new car is parented under the
 * CarSelectWindow and announced through newCarHasBeenLoaded with its index, which must be valid in
 * both cars and carPositions.
 */
using UnityEngine;
using System.Collections;

public class LoadCarModels : MonoBehaviour {
	public GameObject[] cars;
	public Transform[] carPositions;
	public GameObject carGo;
	
	public delegate void NewCarHasBeenLoaded (int carThatsBeenLoaded);
	public static event NewCarHasBeenLoaded newCarHasBeenLoaded;
	
	public void LoadNewCar (int carToLoad) {
		if(carGo == null) {
			InstantiateNewCar(carToLoad);
		}
		else {
			StopAllCoroutines();
			StartCoroutine(AnimateCars (carToLoad, carGo));
		}
	}
	
	void InstantiateNewCar (int carToLoad) {
		carGo = Instantiate (cars[carToLoad], carPositions[carToLoad].position, Quaternion.identity) as GameObject;
		AnimateCar(false);
		newCarHasBeenLoaded(carToLoad);
	}
	
	IEnumerator AnimateCars (int _carToLoad, GameObject _carGo) {
		AnimateCar(true);
		yield return new WaitForSeconds (_carGo.GetComponent<Animation>().animation.clip.length);
		Destroy (_carGo);
		InstantiateNewCar(_carToLoad);
	}
	
	void AnimateCar (bool playForward) {
		Animation anim = carGo.GetComponent<Animation>();
		if(playForward == true) {
			anim["CarPlinth-Down"].speed  = 1;
			anim["CarPlinth-Down"].time  = 0;
		}
		else {
			anim["CarPlinth-Down"].speed  = -1;
			anim["CarPlinth-Down"].time  = anim.clip.length;
		}

		anim.Play();
		
		carGo.transform.parent = WindowManager.defaultManager.getWindowOfType<CarSelectWindow>().transform;		
	}
	
	IEnumerator WaitForAnimation (Animation animation) {
		do {
			yield return null;
		}
		while (animation.isPlaying);
	}
}
