/*
 * Debug car switcher (GuiStuff): when changeToNextCar is set, the next of cars is shown in place
 * of the current one.
 */
using UnityEngine;

public class StartGame : MonoBehaviour {

	public bool changeToNextCar;
	public GameObject[] cars;
	public int index;

	void Update()
	{
		if (!changeToNextCar || cars.Length == 0) {
			return;
		}
		changeToNextCar = false;
		cars[index].SetActive(false);
		index = (index + 1) % cars.Length;
		cars[index].SetActive(true);
	}
}
