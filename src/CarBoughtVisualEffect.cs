/*
 * Spawns a copy of a particle effect prefab at effectPos, either when PlayEffect is called or once
 * each time the inspector test toggle is set.
 */
using UnityEngine;

public class CarBoughtVisualEffect : MonoBehaviour {

	public bool testEffect;
	public Transform effectPos;
	public GameObject particleEffectAnimation;
	
	void Update () {
		if(testEffect){
			testEffect = false;
			PlayEffect();
		}
	}
	
	public void PlayEffect(){
		Instantiate(particleEffectAnimation, effectPos.position, effectPos.rotation);
	}
}
