/*
 * Recolours the tinted parts of the car model on the select screen and saves each car's colour
 * number to PlayerPrefs. The colour comes from a per-car table indexed by car and colour number.
 * It is applied to every object tagged CarColoursToChange through the material's _Diffuse1
 * property. The saved colour is reapplied each time a new car model is loaded, and cycling wraps
 * from 5 back to 0.
 */
using UnityEngine;

public class CarSelectCarColourChanger : MonoBehaviour {

	private GameObject[] gos;
	private int currentColourInt;
	
	public bool useTempColours;
	public Color tempColour1;
	public Color tempColour2;
	
	void Start () {
		SetCarColour(StaticCarStats.instance.carSelectedPP());
		gos = GameObject.FindGameObjectsWithTag("CarColoursToChange");
	}
	
	void OnEnable(){
		LoadCarModels.newCarHasBeenLoaded +=new LoadCarModels.NewCarHasBeenLoaded(SetCarColour);
	}
	
	void OnDisable(){
		LoadCarModels.newCarHasBeenLoaded -=new LoadCarModels.NewCarHasBeenLoaded(SetCarColour);
	}
	
	public void CycleCarColour(int carThatsBeenLoaded){
		// Wraps after 5: 4 goes to 5, and 5 goes to 0.
		if(currentColourInt < 5){
			currentColourInt ++;
		}
		else{
			currentColourInt = 0;
		}
		SetCarColour(carThatsBeenLoaded, currentColourInt);
	}
	
	void SetCarColour(int carThatsBeenLoaded){
		SetCarColour(carThatsBeenLoaded, PlayerPrefs.GetInt(PlayerPrefsStrings.ColourOnCar[carThatsBeenLoaded], 0));
	}
	
	void SetCarColour(int carThatsBeenLoaded, int colourInt){
		currentColourInt = colourInt;
		
		// Finds the tagged objects again on each call, so parts of a model loaded since the last
		// call are included.
		gos = GameObject.FindGameObjectsWithTag("CarColoursToChange");
		
		Color colour = CarColours.instance.coloursForAllCars[carThatsBeenLoaded, colourInt];
		
		for(int i = 0; i < gos.Length; i++){
			// In Unity, reading .material gives each renderer its own material instance, so the
			// shared material asset is not changed.
			gos[i].renderer.material.SetColor("_Diffuse1",colour);
		}

		// Also runs when the load event reapplies the saved value, which writes the same number
		// back.
		PlayerPrefs.SetInt(PlayerPrefsStrings.ColourOnCar[carThatsBeenLoaded], colourInt);
	}
}
