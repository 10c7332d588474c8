/*
 * Shows, and sometimes flashes, an "available" marker on one upgrade button when the player has
 * enough coins for the next level of that upgrade on the selected car. While enabled, it listens
 * to two static CarSelectGuiManager events. Opening the upgrade screen recomputes affordability
 * and flashes the marker. An upgrade button press recomputes it without flashing. Affordability
 * reads the car's current level for this upgrade type from PlayerPrefs, looks up the next price in
 * UpgradeCosts and compares it with the CoinsManager total.
 */
using UnityEngine;

public class AnimateUpgradeBtnWhenCanAfford : MonoBehaviour {
	
	public bool test;
	public enum UpgradeType{ENGINE, BODYKIT, BOOST, AIRBRAKES};
	public UpgradeType myUpgradeType;
	/// <summary>
	/// Set only as a side effect of FindCostOfNextUpgradeOnThisCar, so it is valid just after that
	/// call. CheckIfUserCanAffordUpgrade reads it after making the call.
	/// </summary>
	private bool upgradesRemaining;
	private Vector3 startingScale;
	
	public Renderer availableTextMeshRenderer;
	
	public float flashInterval;
	
	public FlashRendererAnimation flashRendererAnimation;
	
	public UpgradeCosts upgradeCosts;
	
	void Start () {
		startingScale = transform.localScale;
	}
	
	void OnEnable(){
		CarSelectGuiManager.openedUpgradeScreenEvent +=new CarSelectGuiManager.OpenedUpgradeScreen(OpenedUpgradeScreen);
		CarSelectGuiManager.upgradeBtnPressedEvent +=new CarSelectGuiManager.UpgradeBtnPressed(UpgradeBtnPressed);
	}
	
	void OnDisable(){
		CarSelectGuiManager.openedUpgradeScreenEvent -=new CarSelectGuiManager.OpenedUpgradeScreen(OpenedUpgradeScreen);
		CarSelectGuiManager.upgradeBtnPressedEvent -=new CarSelectGuiManager.UpgradeBtnPressed(UpgradeBtnPressed);
	}
	
	void OpenedUpgradeScreen(){
		SetState(CheckIfUserCanAffordUpgrade(), true);
	}
	
	void UpgradeBtnPressed(){
		SetState(CheckIfUserCanAffordUpgrade(), false);
	}
	
	bool CheckIfUserCanAffordUpgrade(){
		int coinsUserHas = CoinsManager.instance.playersTotal;
		int costOfNextUpgrade = FindCostOfNextUpgradeOnThisCar(myUpgradeType, StaticCarStats.instance.carSelectedPP());
		
		// A maxed-out upgrade returns cost 0, which any coin total covers, so this flag is what
		// keeps the marker hidden in that case.
		return (upgradesRemaining && (coinsUserHas >= costOfNextUpgrade));
	}
		
	int FindCostOfNextUpgradeOnThisCar(UpgradeType type ,int carSelected){
		upgradesRemaining = true;
		int nextUpgradeCost = 0;
		string upgradeLevelKey = string.Empty;
		// Starts as engine costs, so the array is never null even if the type matches no branch
		// below.
		int[,] upgradeCostsArray = upgradeCosts.engineCosts;
		
		if(type == UpgradeType.ENGINE){
			upgradeLevelKey = PlayerPrefsStrings.EngineUpgradeOnCar[carSelected];
			upgradeCostsArray = upgradeCosts.engineCosts;
		}
		if(type == UpgradeType.BODYKIT){
			upgradeLevelKey = PlayerPrefsStrings.BodyKitUpgradeOnCar[carSelected];
			upgradeCostsArray = upgradeCosts.bodykitCosts;
		}
		if(type == UpgradeType.BOOST){
			upgradeLevelKey = PlayerPrefsStrings.BoostUpgradeOnCar[carSelected];
			upgradeCostsArray = upgradeCosts.boostCosts;
		}
		if(type == UpgradeType.AIRBRAKES){
			upgradeLevelKey = PlayerPrefsStrings.BrakesUpgradeOnCar[carSelected];
			upgradeCostsArray = upgradeCosts.brakesCosts;
		}
		
		int currentLvlForType = PlayerPrefs.GetInt(upgradeLevelKey);
		// Levels 0 to 3 have a next price in column currentLvlForType; level 4 or more means
		// nothing is left. For example, level 2 on car 5 reads upgradeCostsArray[5, 2].
		if(currentLvlForType < 4){
			nextUpgradeCost = upgradeCostsArray[carSelected, currentLvlForType];
			
			// Air brakes count as unavailable on cars 0, 1 and 2 at any level, although the price
			// is still looked up.
			if(type == UpgradeType.AIRBRAKES && carSelected <= 2){
				upgradesRemaining = false;
			}
		}
		else{
			upgradesRemaining = false;
		}
		
		return nextUpgradeCost;
	}
	
	void SetState(bool canAffordItem, bool doFlash){
		// Stops any flash already running, so a hidden marker is not left flashing and repeated
		// calls do not stack flashes.
		flashRendererAnimation.StopAllCoroutines();
		availableTextMeshRenderer.enabled = canAffordItem;
		
		if(canAffordItem && doFlash){
			flashRendererAnimation.Flash(flashInterval, true);
		}
	}
	
}
