using UnityEngine;

//Instantiate the car in the correct place and rotation at the start of the level.
public class CarPositioning : MonoBehaviour {
	
	[HideInInspector]
	public GameObject car;
	Transform carInstantiatePos;
	int carNumber;
	int bodyKitUpgradeNumber;
	int engineUpgradeNumber;
	
	[HideInInspector]
	public int testOpponentCar = -1;
	
	// Set positions for player and opponents car at start of each level.
	public GameObject PositionCar(bool playersCar)
	{
		//We are positioning the players car.
		if (playersCar){
			carInstantiatePos = GameObject.FindWithTag("PlayerCarSpawn").transform;
			car = Instantiate(StartingCarValues.instance.GetDefinitionByType((UnitDefinition.UnitType)PlayerPrefs.GetInt(PlayerPrefsStrings.CarSelected)).carPrefab, Vector3.zero, Quaternion.identity) as GameObject;	
			car.name = "PlayersCar";
		}
		//We are positioning the ghost car.
		else{
			carInstantiatePos = GameObject.FindWithTag("OpponentCarSpawn").transform;
			//We are posittioning the car for the 'set car' window and this is set in the 'DisableUnEnableScriptsForSetCarWindow script OnEnable func
			if (testOpponentCar != -1){
				car = Instantiate(StartingCarValues.instance.GetDefinitionByType((UnitDefinition.UnitType)testOpponentCar).carPrefab, Vector3.zero, Quaternion.identity) as GameObject;	
				
			}
			//We are positioning the car because we are actually in a race.
			else{
				car = Instantiate(StartingCarValues.instance.GetDefinitionByType((UnitDefinition.UnitType)OpponentGhostData.instance.carNumber).carPrefab, Vector3.zero, Quaternion.identity) as GameObject;		
			}
			car.name = "OpponentsCar";
		}
		
		//Set them on both of the cars.
		car.transform.position = carInstantiatePos.position;
		car.transform.rotation = carInstantiatePos.rotation;
		
		//This is needed for the optimiser, to set the rendering layers correctly.
		car.transform.parent = WindowManager.defaultManager.getWindowOfType<TrackWindow>().transform;


		return car;
	}
}
