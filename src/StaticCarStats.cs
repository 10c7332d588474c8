/*
 * Reads the selected car and its saved upgrade levels from PlayerPrefs and turns them into stats,
 * using base values from StartingCarValues. A single lazily created instance first makes sure the
 * PlayerPrefsStrings keys and GameSettings exist, so the stat methods should be reached through
 * instance. The selected-car readers cap levels at 4, while the per-car readers return raw counts.
 * The stat methods apply their own cap of 4 before scaling.
 */
using UnityEngine;

public  class StaticCarStats 
{
/// <summary>
/// Scales both upgrade percentages in the displayed top speed; at the default of 1, upgrades count
/// at their plain percentage.
/// </summary>
public DefaultFloat upgradePowerMultiplier = new DefaultFloat { name = "upgradePowerMultiplier", defaultedValue = 1 };
	
private static StaticCarStats _instance;

private StaticCarStats()
{
}

public static StaticCarStats instance
{
    get 
	{
        // Set-up runs once; later reads return the same object without touching prefs or settings
        // again.
        if (_instance == null)
		{
      		 _instance = new StaticCarStats();
			
			SetPlayerPrefStrings();
			
			if(GameSettings.instance == null)
			{
			GameSettings.Init();

			}
        }

        return _instance;
    }
}

 public UnitDefinition carType (int carNumber)
{
	// The int must line up with the UnitType enum order, since it is cast directly.
	UnitDefinition.UnitType unitType = (UnitDefinition.UnitType)carNumber;

	return StartingCarValues.instance.GetDefinitionByType(unitType);
}

public static void SetPlayerPrefStrings ()
{
		if (!PlayerPrefsStrings.hasBeenSetUp)
	{
		PlayerPrefsStrings.SetStrings();
	}
}

#region Players Saved Stats

public int carSelectedPP ()
{
	return PlayerPrefs.GetInt(PlayerPrefsStrings.CarSelected, 0);

}


public int engineUpgradeNumberPP ()
{
	// The key is chosen by the saved selected car, so this reads that car's level, capped at 4.
	int amount = PlayerPrefs.GetInt( PlayerPrefsStrings.EngineUpgradeOnCar[carSelectedPP() ], 0);
	
	return Mathf.Min(amount, 4);
}
public int boostUpgradeNumberPP ()
{
	int amount = PlayerPrefs.GetInt( PlayerPrefsStrings.BoostUpgradeOnCar[carSelectedPP() ], 0);
	
	return Mathf.Min(amount, 4);
}
public int bodyKitUpgradeNumberPP ()
{
	int amount = PlayerPrefs.GetInt( PlayerPrefsStrings.BodyKitUpgradeOnCar[carSelectedPP() ], 0);
	
	return Mathf.Min(amount, 4);
}
public int airbrakesUpgradeNumberPP ()
{
	int amount = PlayerPrefs.GetInt( PlayerPrefsStrings.BrakesUpgradeOnCar[carSelectedPP() ], 0);
	
	return Mathf.Min(amount, 4);
}

#endregion
#region Temp Car Stats

public int engineUpgradeNumberOnCarSelected (int carSelected)
{
	return PlayerPrefs.GetInt(PlayerPrefsStrings.EngineUpgradeOnCar[carSelected], 0);
}

public int boostUpgradeNumberOnCarSelected (int carSelected)
{
	return PlayerPrefs.GetInt(PlayerPrefsStrings.BoostUpgradeOnCar[carSelected], 0);
}

public int bodyKitUpgradeNumberOnCarSelected (int carSelected)
{
	return PlayerPrefs.GetInt(PlayerPrefsStrings.BodyKitUpgradeOnCar[carSelected], 0);
}

public int airbrakesUpgradeNumberOnCarSelected (int carSelected)
{
	return PlayerPrefs.GetInt(PlayerPrefsStrings.BrakesUpgradeOnCar[carSelected], 0);
}

/// <summary>
/// True when the car's base air-brake strength is nonzero, since level 0 adds nothing.
/// </summary>
public bool airBrakeUpgradeAvailableOnCar(int carInt)
{
	return airBrakeStrengthStat(carInt, 0) != 0;
}

#endregion
#region Car Unit stats

float numberOfUpgrades = 4;
/// <summary>
/// numberOfUpgrades is a float, so levels divide without integer truncation; a full set is worth 7%
/// before weighting.
/// </summary>
float percentageForUpgradesIncrease = 0.07f;

public float percentToIncreaseTopSpeedByFromEngineUpgrade ( int engineUpgradeNumber)
{
	engineUpgradeNumber = Mathf.Min(engineUpgradeNumber, 4);
	// The engine weighs 1.3: level 4 gives 4/4*0.07*1.3 = 0.091, a 9.1% gain.
	return (engineUpgradeNumber/numberOfUpgrades)* percentageForUpgradesIncrease  * 1.3f;
}

public float percentToIncreaseTopSpeedByFromBodyKitUpgrade ( int bodyKitUpgradeNumber)
{
	bodyKitUpgradeNumber = Mathf.Min(bodyKitUpgradeNumber, 4);
	// The body kit weighs 0.7: level 4 gives 0.049, so engine and body kit together reach 14%.
	return (bodyKitUpgradeNumber/numberOfUpgrades)* percentageForUpgradesIncrease * 0.7f ;
}

public float engineStatAfterUpgrades (int carNumber, int engineUpgradeNumber)
{
	return carType(carNumber).topSpeed *( 1 + percentToIncreaseTopSpeedByFromEngineUpgrade(engineUpgradeNumber));
}

public float bodyKitStatAfterUpgrades (int carNumber, int bodyKitUpgradeNumber)
{
	return carType(carNumber).topSpeed *( 1 + percentToIncreaseTopSpeedByFromBodyKitUpgrade(bodyKitUpgradeNumber) );
}

public float boostTimeAllowedStat (int carNumber, int boostUpgradeNumber)
{			
	boostUpgradeNumber = Mathf.Min(boostUpgradeNumber, 4);
	return carType(carNumber).startingBoostLength + boostUpgradeNumber * 2 ;
}

public float airBrakeStrengthStat (int carNumber, int airBrakeUpgradeNumber)
{
	airBrakeUpgradeNumber = Mathf.Min(airBrakeUpgradeNumber, 4);	
	// As with boost length, each level adds 2 to the base value, so four levels add 8.
	return carType(carNumber).startingAirBrakeStrength + airBrakeUpgradeNumber *2;
}

public float topSpeedAfterTakingUpgradesIntoAccount (int carNumber, int engineUpgradeNumber, int bodyKitUpgradeNumber)
{
	//display what speed this car will be going at roughly with upgrades
	float upgradedSpeed = carType(carNumber).topSpeed *( 1 + (percentToIncreaseTopSpeedByFromBodyKitUpgrade(bodyKitUpgradeNumber) * upgradePowerMultiplier +  percentToIncreaseTopSpeedByFromEngineUpgrade(engineUpgradeNumber) * upgradePowerMultiplier) );
	
	// Example: top speed 100, both levels 4 and multiplier 1 give 100*1.14 = 114, shown as about
	// 138.4.
	float displayedSpeed = upgradedSpeed* 1.214286f;
	return (displayedSpeed);
}

public float boostStrengthStat (int carNumber, int boostUpgradeNumber)
{
	// Returns the base boost power unchanged, whatever the boost level.
	return  carType(carNumber).startingBoostPower + boostUpgradeNumber * 0 ;
}

#endregion

public string carName (int carNumber)
{
	return carType(carNumber).nameOfCar;
}
}
