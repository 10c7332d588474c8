/*
 * Caches the components of one car object. DeclareCarScripts fills them and marks the car as the
 * player's or an opponent's by its name.
 */
using UnityEngine;

public class CarScriptReferences : MonoBehaviour {

	public CarPositioning carPositioning;
	public AirBrake airBrake;
	public Car car;
	public RocketBoost rocketBoost;
	public AerodynamicResistance aerodynamicResistance;
	public CarSettings carSettings;
	public BoostOnCar boostOnCar;
	public TransformPositionsForCamera transformPositionsForCamera;
	public Transform carTransform;

	public bool scriptsDeclared;
	
	public void DeclareCarScripts(GameObject carGo){
	
		airBrake = carGo.GetComponent<AirBrake>();
		rocketBoost = carGo.GetComponent<RocketBoost>();
		aerodynamicResistance = carGo.GetComponent<AerodynamicResistance>();
		carSettings = carGo.GetComponent<CarSettings>();
		boostOnCar = carGo.GetComponent<BoostOnCar>();
		carTransform = carGo.transform;
		
		car = carGo.GetComponent<Car>();
		
		// Only an object named exactly PlayersCar gets camera positions; any other car that has
		// CarSettings is flagged as an opponent.
		if (carGo.name == "PlayersCar"){
			transformPositionsForCamera = carGo.GetComponent<TransformPositionsForCamera>();
		}else if(carSettings != null){
			carSettings.opponent = true;
		}
		scriptsDeclared = true;		
	}
}
