/*
 * Raises one per-car upgrade level by one in PlayerPrefs and reports the purchase to Tracking with
 * a short type code and the new level. Upgrade is static, so callers need no instance; the
 * singleton and private constructor only give one shared object.
 */
using UnityEngine;

public class UpgradesPurchaseManager  
{
	
	public enum UpgradeType
	{
		ENGINE = 0,
		BOOST = 1,
		BRAKES = 2,
		BODYKIT = 3
	}
	
	#region singleton
	private static UpgradesPurchaseManager _instance;
	
	public static UpgradesPurchaseManager instance
	{
		get
		{
			if( _instance == null )
			{
				_instance = new UpgradesPurchaseManager();
			}
			return _instance;
		}
	}
	#endregion
	#region private constructor
	private UpgradesPurchaseManager(){}
	#endregion
	
	public static void Upgrade( int car, UpgradeType upgradeType )
	{
		int upgradePrefsDataAmount;
		
		// Each type has its own key array indexed by car, and only one branch matches, since the
		// enum values differ. For example, engine level 2 on car 1 becomes 3 and is tracked as Eng
		// with 3; a missing key starts from 0.
		if( upgradeType == UpgradeType.ENGINE )
		{
			upgradePrefsDataAmount = PlayerPrefs.GetInt( PlayerPrefsStrings.EngineUpgradeOnCar[car], 0 );
			upgradePrefsDataAmount++;
			PlayerPrefs.SetInt( PlayerPrefsStrings.EngineUpgradeOnCar[car], upgradePrefsDataAmount );
			Tracking.TrackThisWithStringInt( "BuyUpgrade", "Eng", upgradePrefsDataAmount );
		}
			
		if( upgradeType == UpgradeType.BOOST )
		{
			upgradePrefsDataAmount = PlayerPrefs.GetInt( PlayerPrefsStrings.BoostUpgradeOnCar[car], 0 );
			upgradePrefsDataAmount++;
			PlayerPrefs.SetInt( PlayerPrefsStrings.BoostUpgradeOnCar[car], upgradePrefsDataAmount );
			Tracking.TrackThisWithStringInt( "BuyUpgrade", "Bst", upgradePrefsDataAmount );
		}
		
		if( upgradeType == UpgradeType.BODYKIT )
		{
			upgradePrefsDataAmount = PlayerPrefs.GetInt( PlayerPrefsStrings.BodyKitUpgradeOnCar[car], 0 );
			upgradePrefsDataAmount++;
			PlayerPrefs.SetInt( PlayerPrefsStrings.BodyKitUpgradeOnCar[car], upgradePrefsDataAmount );
			Tracking.TrackThisWithStringInt( "BuyUpgrade", "Bkt", upgradePrefsDataAmount );
		}
			
		if( upgradeType == UpgradeType.BRAKES )
		{
			upgradePrefsDataAmount = PlayerPrefs.GetInt( PlayerPrefsStrings.BrakesUpgradeOnCar[car], 0 );
			upgradePrefsDataAmount++;
			PlayerPrefs.SetInt( PlayerPrefsStrings.BrakesUpgradeOnCar[car], upgradePrefsDataAmount );
			Tracking.TrackThisWithStringInt( "BuyUpgrade", "Bra", upgradePrefsDataAmount );
		}
		
	}
	
}
