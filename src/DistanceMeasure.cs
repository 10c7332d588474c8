/*
 * Each frame, shows myCar's z minus opponentCar's z to two decimals, skipping frames where either
 * is unset.
 */
using UnityEngine;

public class DistanceMeasure : MonoBehaviour
{
	public Transform myCar;
	public Transform opponentCar;
	
	public GUIText guiText;
	
	void Update()
    {
		if(myCar != null && opponentCar != null)
		guiText.text = ((myCar).transform.position.z - (opponentCar).transform.position.z).ToString("F2");
	}
}
