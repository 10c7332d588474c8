/*
 * On every GUI pass, draws debug stats for the car chosen in the car select handler. It shows
 * upgrade levels, computed power, boost time, air brakes, the coin total, and the local user's
 * rank and experience. Upgrade levels are read from PlayerPrefs keys indexed by the car number.
 */
using UnityEngine;

public class TempGui : MonoBehaviour {
	public GUIText guiTextCar;
	public GUIText guiTextEngine;
	public GUIText guiTextBodykit;
	public GUIText guiTextTotalPower;
	public GUIText guiTextAirBrakes;
	public GUIText guiTextBoostTimeAllowed;
	public GUIText guiTextTotalCoins;
	public GUIText guiTextDallenexLevel;
	public CarSelectButtonHandler carSelectButtonHandler;
	private StartingCarValues startingCarValues;
	private UnitDefinition carType;
	
	void OnGUI()
	{
		
		int carTypeInt = carSelectButtonHandler.currentCarSelectedInt;
		// The selected index is cast straight to a unit type, so its order must match
		// UnitDefinition.UnitType.
		UnitDefinition.UnitType newUnitType = (UnitDefinition.UnitType)carTypeInt;
		carType = StartingCarValues.instance.GetDefinitionByType(newUnitType);
		
		guiTextCar.text = "Car number " + (carTypeInt + 1);
		// A stored level of 0 is shown as 1 / 5.
		guiTextEngine.text = "Engine = " + (PlayerPrefs.GetInt(PlayerPrefsStrings.EngineUpgradeOnCar[carTypeInt], 0) + 1) + " / 5";
		guiTextBodykit.text = "Bodykit = " + (PlayerPrefs.GetInt(PlayerPrefsStrings.BodyKitUpgradeOnCar[carTypeInt], 0) + 1) + " / 5";
		// Power is topSpeed × (1 + bodykit × 0.083333 + engine × 0.01667); for example, topSpeed
		// 100, bodykit 2 and engine 3 give ≈ 121.7.
		guiTextTotalPower.text = "Total power = " + (carType.topSpeed * (1 + (PlayerPrefs.GetInt(PlayerPrefsStrings.BodyKitUpgradeOnCar[carTypeInt]) * 0.083333f + PlayerPrefs.GetInt(PlayerPrefsStrings.EngineUpgradeOnCar[carTypeInt]) * 0.01667f))).ToString("f1");
		// Each boost upgrade adds 2 s to the car's starting boost length.
		guiTextBoostTimeAllowed.text = "Boost = " + (carType.startingBoostLength + PlayerPrefs.GetInt(PlayerPrefsStrings.BoostUpgradeOnCar[carTypeInt], 0) * 2f).ToString() + " seconds";
		// Only cars whose numberOfCar is above 3 show an air brake strength.
		if(carType.numberOfCar > 3)
		{
			guiTextAirBrakes.text = "Air Brakes = " + (carType.startingAirBrakeStrength + PlayerPrefs.GetInt(PlayerPrefsStrings.BrakesUpgradeOnCar[carTypeInt], 0) * 2f).ToString();
		}
		else
		{
			guiTextAirBrakes.text = "Air Brakes = None";
		}
		guiTextTotalCoins.text = PlayerPrefs.GetInt(PlayerPrefsStrings.Coins, 0).ToString();
		guiTextDallenexLevel.text = "rank: " + ZenroRa.DallenexClientAPI.instance.userManager.localUser.progress.rank + "    exp: " + ZenroRa.DallenexClientAPI.instance.userManager.localUser.progress.exp;
	}
}
