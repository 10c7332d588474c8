/*
 * Shows each first-time help popup at most once. A caller names an instruction type, and the
 * method checks a PlayerPrefs seen-flag and, for purchase hints, whether the player's coins
 * already cover the price. It then sets the flag and opens the HelperPopupManager popup after a
 * short delay through a coroutine. The flag is written before the delay, so the hint counts as
 * seen even if the popup never appears.
 */
using UnityEngine;
using System.Collections;

public class InstructionPopupManager : MonoBehaviour {
	public enum InstructionType {
		FIRST_UPGRADE,
		FIRST_CAR_TO_BUY,
		BOUGHT_CAR_WITH_AIRBRAKES,
	}
	
	float costOfFirstUpgrade;
	float costOfFirstCarToBuy;
	public UpgradeCosts upgradeCosts;
	
	/// <summary>
	/// Each branch acts only when its type matches, so one call shows at most one popup. The car
	/// hint prices CAR2 from StartingCarValues and the upgrade hint uses the first body kit's cost
	/// for car one. The air-brakes hint needs the selected car index to be above 2 and waits 4
	/// seconds instead of 1.
	/// </summary>
	public void AttemptShowInstruction(InstructionType type) {
		
		if(type == InstructionType.FIRST_CAR_TO_BUY &&
			PlayerPrefs.GetInt(PlayerPrefsStrings.SeenHelper_FirstCar, 0) == 0) {
			UnitDefinition.UnitType firstCarToBuyEnum = UnitDefinition.UnitType.CAR2;
			costOfFirstCarToBuy = (int)StartingCarValues.instance.GetDefinitionByType(firstCarToBuyEnum).cost;
			if(CoinsManager.instance.playersTotal >= costOfFirstCarToBuy) {
				PlayerPrefs.SetInt(PlayerPrefsStrings.SeenHelper_FirstCar, 1);
				Debug.LogWarning("ShowHelperPopup : FIRST_CAR");
				StartCoroutine(ShowInstruction(HelperPopupManager.HelperType.FIRST_CAR, 1f));
			}
		}

		if(type == InstructionType.FIRST_UPGRADE &&
			PlayerPrefs.GetInt(PlayerPrefsStrings.SeenHelper_FirstUpgrade, 0) == 0) {
			costOfFirstUpgrade = (int)upgradeCosts.costForBodykit1Car1;
			if(CoinsManager.instance.playersTotal >= costOfFirstUpgrade) {
				PlayerPrefs.SetInt(PlayerPrefsStrings.SeenHelper_FirstUpgrade, 1);
				Debug.LogWarning("ShowHelperPopup : FIRST_UPGRADE");
				StartCoroutine(ShowInstruction(HelperPopupManager.HelperType.FIRST_UPGRADE, 1f));
			}
		}
		if(type == InstructionType.BOUGHT_CAR_WITH_AIRBRAKES &&
			PlayerPrefs.GetInt(PlayerPrefsStrings.SeenHelper_FirstCarWithAirBrakes, 0) == 0 &&
			PlayerPrefs.GetInt(PlayerPrefsStrings.CarSelected, 0) > 2) {
			PlayerPrefs.SetInt(PlayerPrefsStrings.SeenHelper_FirstCarWithAirBrakes, 1);
			Debug.LogWarning("ShowHelperPopup : FIRST_CAR_WITH_AIR_BRAKES");
			StartCoroutine(ShowInstruction(HelperPopupManager.HelperType.FIRST_CAR_WITH_AIR_BRAKES, 4f));
		}
	}
	
	/// <summary>
	/// The delay lets the calling screen settle before the popup opens; the false argument is
	/// passed through unchanged.
	/// </summary>
	IEnumerator ShowInstruction(HelperPopupManager.HelperType type, float delay) {
		yield return new WaitForSeconds(delay);
		HelperPopupManager.ShowHelperPopup(type, false);
	}
}
