/*
 * Tints each object in gos through the material's _Diffuse1 property, using a colour from
 * CarColours by car number and colour index. PlayersCar reads both numbers from PlayerPrefs, and
 * OpponentsCar from OpponentGhostData. Any other name keeps white.
 */
using UnityEngine;

public class SetColourOnCar : MonoBehaviour {

	public GameObject[] gos;
	
	// Use this for initialization
	void Start () {
		int colourInt = -1;
		Color colour = Color.white;
		CarColours.instance.SetArrays();
		if (!PlayerPrefsStrings.hasBeenSetUp){
			PlayerPrefsStrings.SetStrings();
		}
		if (transform.name == "PlayersCar"){
			colourInt = PlayerPrefs.GetInt(PlayerPrefsStrings.ColourOnCar[PlayerPrefs.GetInt(PlayerPrefsStrings.CarSelected,0)], 0);
			colour = CarColours.instance.coloursForAllCars[PlayerPrefs.GetInt(PlayerPrefsStrings.CarSelected,0),colourInt];
		}
		
		if (transform.name == "OpponentsCar"){
			colourInt = OpponentGhostData.instance.colour;
			colour = CarColours.instance.coloursForAllCars[OpponentGhostData.instance.carNumber,colourInt];
		}
		for (int i = 0; i < gos.Length; i++){
			gos[i].renderer.material.SetColor ("_Diffuse1", colour);
		}
			
	}
}
