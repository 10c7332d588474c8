/*
 * While enabled, listens for DeathTrigger.carFailed and, only on PlayersCar, zeroes the throttle
 * and calls Car.CarFailed; the velocity is ignored.
 */
using UnityEngine;

public class CarFailedControllerOnCar : MonoBehaviour {
	
	public Car car;
	
	void OnEnable()
	{
		DeathTrigger.carFailed += CarFailed;
	}
	
	void OnDisable()
	{
		DeathTrigger.carFailed -= CarFailed;
	}
	
	void CarFailed(Vector3 velocity)
	{
		if (gameObject.name == "PlayersCar"){
			print ("no more throttle");
				car.throttleToAccessFromOtherScripts = 0;
				car.CarFailed();
		}
	}
}
