/*
 * Writes nine car-shop labels from saved unlock flags: owned cars read "Already own", and the
 * others show the car number and its price from carCosts.carCosts at the same index. Start
 * collects the nine inspector fields into an ordered array and fills them once. SetTexts can be
 * called again later to refresh the labels.
 */
using UnityEngine;

public class CarSelectTextManager : MonoBehaviour {
	
	public tk2dTextMesh newCar1;
	public tk2dTextMesh newCar2;
	public tk2dTextMesh newCar3;
	public tk2dTextMesh newCar4;
	public tk2dTextMesh newCar5;
	public tk2dTextMesh newCar6;
	public tk2dTextMesh newCar7;
	public tk2dTextMesh newCar8;
	public tk2dTextMesh newCar9;
	
	private tk2dTextMesh[] newCarTexts;
	
	public CarCosts carCosts;
	
	void Start()
	{
		newCarTexts = new tk2dTextMesh[9];
		newCarTexts[0] = newCar1;
		newCarTexts[1] = newCar2;
		newCarTexts[2] = newCar3;
		newCarTexts[3] = newCar4;
		newCarTexts[4] = newCar5;
		newCarTexts[5] = newCar6;
		newCarTexts[6] = newCar7;
		newCarTexts[7] = newCar8;
		newCarTexts[8] = newCar9;
		
		SetTexts();
	}
	
	public void SetTexts()
	{
		int count = 0;
		foreach(tk2dTextMesh newCarText in newCarTexts)
		{
			// A flag of 1 means owned, and a missing key reads as 0. count indexes both
			// UnlockedCar and carCosts, so each needs at least nine entries.
			if(PlayerPrefs.GetInt(PlayerPrefsStrings.UnlockedCar[count], 0) == 1)
			{
				newCarText.text = "Already own";
			}else
			{
				// For example, index 2 costing 500 gives "Buy car 3:" and "500 coins" on a second
				// line.
				newCarText.text = "Buy car " + (count + 1) + ":\n" + carCosts.carCosts[count] + " coins";
			}
			count++;
			
			newCarText.Commit();
		}
	}
}
