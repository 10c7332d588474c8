/*
 * Fills the car's boost and air-brake values in Awake from its car number and upgrade levels. An
 * opponent takes these numbers, and its colour, from OpponentGhostData. The player's car takes
 * them from StaticCarStats. The upgraded top speed is saved to PlayerPrefs. boostTimeAllowed is
 * the limit that RocketBoost checks its used boost time against.
 */
using UnityEngine;

//This is where we set all of the cars physics values.
public class CarSettings : MonoBehaviour {
	
	public float airBrakesResistance;
	public float boostTimeAllowed;
	public float boostStrength;

	
	public RocketBoost rocketBoost;
	
	StartingCarValues startingCarValues;
	UnitDefinition carType;
	public int carNumber;
	public int bodyKitUpgradeNumber;
	public int engineUpgradeNumber;
	public int boostUpgradeNumber;
	public int airBrakesUpgradeNumber;
	public int colourInt;
	
	[HideInInspector]
	public bool opponent;
	
	float topSpeedToBeMultipliedUp;

	bool automatic=true;

	// Use this for initialization
	void Awake ()
	{
		
		// The key names must exist before PlayerPrefs is written below.
		if (!PlayerPrefsStrings.hasBeenSetUp){
			PlayerPrefsStrings.SetStrings();
		}
		
		
		// opponent is read in Awake, so it must already be true when Awake runs for the ghost data
		// to be used.
		if (opponent){
			carNumber = OpponentGhostData.instance.carNumber;
			engineUpgradeNumber = OpponentGhostData.instance.engineUpgradeNumber;
			bodyKitUpgradeNumber = OpponentGhostData.instance.bodyKitUpgradeNumber;
			boostUpgradeNumber = OpponentGhostData.instance.boostNumber;
			airBrakesUpgradeNumber = OpponentGhostData.instance.brakesNumber;
			colourInt =OpponentGhostData.instance.colour;
		}
		else{
			// colourInt is not set on the player path.
			carNumber = StaticCarStats.instance.carSelectedPP();
			engineUpgradeNumber = StaticCarStats.instance.engineUpgradeNumberPP();
			bodyKitUpgradeNumber = StaticCarStats.instance.bodyKitUpgradeNumberPP();
			boostUpgradeNumber = StaticCarStats.instance.boostUpgradeNumberPP();
			airBrakesUpgradeNumber = StaticCarStats.instance.airbrakesUpgradeNumberPP();
		}
		
		// The player and an opponent both write this same key.
		PlayerPrefs.SetFloat(PlayerPrefsStrings.topSpeedOfCarAfterBeingMultipliedUp, StaticCarStats.instance.topSpeedAfterTakingUpgradesIntoAccount(carNumber, engineUpgradeNumber, bodyKitUpgradeNumber));
		
		// RocketBoost.Update stops boosting once rocketBoostTimeUsed reaches this value.
		boostTimeAllowed = StaticCarStats.instance.boostTimeAllowedStat(carNumber,boostUpgradeNumber);
		boostStrength =StaticCarStats.instance.boostStrengthStat(carNumber, boostUpgradeNumber);
		
		airBrakesResistance = StaticCarStats.instance.airBrakeStrengthStat(carNumber, airBrakesUpgradeNumber);
	}
}
