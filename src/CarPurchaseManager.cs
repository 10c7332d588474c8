/*
 * Buys a locked car: it reads the car's price, spends that many coins through CoinsManager, then
 * marks the car unlocked, selects it and sends a tracking event. An already unlocked car, or too
 * few coins, returns false and changes nothing.
 */
using UnityEngine;

public class CarPurchaseManager : MonoBehaviour 
{
	
	public CarCosts carCosts;
	
	public bool AttemptToBuyCar ( int carNumber )
	{
		int carCost = carCosts.carCosts[carNumber];
		if( PlayerPrefs.GetInt( PlayerPrefsStrings.UnlockedCar[carNumber], 0 ) == 0 )
		{
			if( CoinsManager.instance.RequestExpendableSpend( carCost, TweenTimeReferences.timeForCarSelectButtonsToChangePosition ) )
			{
				Debug.LogWarning( "Bought car " + carNumber );
				
				PlayerPrefs.SetInt( PlayerPrefsStrings.UnlockedCar[carNumber], 1 );
				
				PlayerPrefs.SetInt( PlayerPrefsStrings.CarSelected, carNumber );
				
				Tracking.TrackThisWithInt( "BuyCar", carNumber );
				
				return true;
			}
			else
			{
				return false;
			}
		}
		else
		{
			return false;
		}
		
	}
	
}
