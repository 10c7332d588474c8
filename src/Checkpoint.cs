/*
 * A speed-test gate (SpeedTestGatePositioner numbers them): the player's car passing it shows the
 * time and speed on the debug GuiStuff.
 */
using UnityEngine;

public class Checkpoint : MonoBehaviour {

	public int checkpointIndex;

	void OnTriggerEnter(Collider other)
	{
		Car car = Car.Of(other);
		GuiStuff guiStuff = (GuiStuff)FindObjectOfType(typeof(GuiStuff));
		if (car != null && car.name == "PlayersCar" && guiStuff != null) {
			guiStuff.HitCheckpoint(checkpointIndex);
		}
	}
}
