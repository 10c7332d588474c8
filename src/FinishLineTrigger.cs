/*
 * The finish line, on the track object "FinishLineTrigger": the player's car crossing it ends the
 * race as finished (Timer.StopTimer). The opponent's finish comes from its ghost's recorded time.
 */
using UnityEngine;

public class FinishLineTrigger : MonoBehaviour {

	void OnTriggerEnter(Collider other)
	{
		Car car = Car.Of(other);
		if (car != null && car.name == "PlayersCar" && Timer.instance != null) {
			Timer.instance.StopTimer();
		}
	}
}
