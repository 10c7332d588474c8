/*
 * The track's fail volume. When the player's car enters it, carFailed is raised with the car's
 * velocity (cameras let go, the car stops driving and its rotation is freed), carFailedBool is set
 * and the race ends as not finished. A new track's volume clears carFailedBool.
 */
using UnityEngine;

public class DeathTrigger : MonoBehaviour {

	public delegate void CarFailed(Vector3 velocity);
	public static event CarFailed carFailed;

	public static bool carFailedBool;

	void Awake()
	{
		carFailedBool = false;
	}

	void OnTriggerEnter(Collider other)
	{
		Car car = Car.Of(other);
		if (car == null || car.name != "PlayersCar" || carFailedBool) {
			return;
		}
		carFailedBool = true;
		if (carFailed != null) {
			carFailed(car.rigidbody != null ? car.rigidbody.velocity : Vector3.zero);
		}
		if (Timer.instance != null) {
			Timer.instance.CallRaceFinishedAndFailedNow();
		}
	}
}
