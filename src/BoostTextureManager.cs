/*
 * The boost markings of one boost section (BoostOnCar finds them all, one per section). Once the car
 * has come down the ramp without landing on the boost, the markings show hitDownRampTexture.
 */
using UnityEngine;

public class BoostTextureManager : MonoBehaviour {

	public Texture hitDownRampTexture;
	public bool carHasHitDownRamp;

	public void CarHasHitDownRamp()
	{
		carHasHitDownRamp = true;
		if (renderer != null && hitDownRampTexture != null) {
			renderer.material.mainTexture = hitDownRampTexture;
		}
	}
}
