/*
 * Carries out the car select screen's actions: picking a car, confirming or declining a car
 * purchase, buying upgrades, opening windows and setting colours. It keeps the index of the shown
 * car, seeded from PlayerPrefs, and saves it as the car used in game only when the player owns it.
 * Car purchases go through CarPurchaseManager and upgrades through CoinsManager. On success it
 * starts the menu, camera and text animations on other components. Time stamps ignore taps that
 * arrive while earlier tweens are still moving.
 */
using UnityEngine;

public class CarSelectButtonHandler : MonoBehaviour {

	private UnitDefinition.UnitType currentCarSelectedType;
	public int currentCarSelectedInt;
	/// <summary>
	/// The last owned car the player had shown; restored when a car purchase is declined.
	/// </summary>
	private int previousPurchasedCarSelected;
	
	private bool canUseCurrentCarSelected = true;
		
	public CarPurchaseManager carPurchaseManager;
	public CarSelectGuiManager carSelectGuiManager;
	public CarSelectCarColourChanger carSelectCarColourChanger;
	
	public BoughtCarCamEffect boughtCarCamEffect;
	public BoughtCarFlashManager boughtCarFlashManager;
	
	/// <summary>
	/// Shared by car picking and upgrade panel opening, so a tap on either delays the other until
	/// its tween time has passed.
	/// </summary>
	private float timeLastCarSelected;
	private float timeLastThingPurchased;
	
	public delegate void NewCarHasBeenSelected();
	public static event NewCarHasBeenSelected newCarHasBeenSelected;

	void Awake () {
		currentCarSelectedInt = PlayerPrefs.GetInt(PlayerPrefsStrings.CarSelected, 0);
	}
	
	public void UpgradeBtnTypePressed(UpgradesPurchaseManager.UpgradeType upgradeType){
		if(timeLastCarSelected + TweenTimeReferences.timeForUpgradeButtonsToChangePosition < Time.time){
			timeLastCarSelected = Time.time;
			carSelectGuiManager.OpenUpgradeSidePanel(upgradeType);
		}		
	}
	
	public void OpenTempBlankWindowBtn(){
		WindowManager.defaultManager.getWindowOfType<CarSelectWindow>().OpenTempBlankWindow();
	}
	
	public void BackBtnPressed(){
		carSelectGuiManager.BackBtnPressed();
	}
	
	public void NextBtnPressed(){
		if(PlayerOwnsTheCarSelected()){
			carSelectGuiManager.OpenUpgradesScreen();
		}		
	}
	
	public void RaceButtonPressed(){
		if(canUseCurrentCarSelected){
			WindowManager.defaultManager.getWindowOfType<CarSelectWindow>().OpenTrackSelectWindow();
		}
		else{
			Debug.LogError("Need to purchase car first");
		}
	}

	public void CarSelected(UnitDefinition.UnitType carToChangeTo){
		if(timeLastCarSelected + TweenTimeReferences.timeForCarSelectButtonsToChangePosition < Time.time){
			timeLastCarSelected = Time.time;
			// Records the outgoing car only if it is owned, so declining a purchase never returns
			// to a locked car.
			if(PlayerOwnsTheCarSelected()){
				previousPurchasedCarSelected = currentCarSelectedInt;
			}
			
			int carBeforeSelectionWasMade = currentCarSelectedInt;
			
			// Maps CAR1 to CAR9 onto indices 0 to 8. Any other type leaves the index as it was and
			// then returns at the same-car check.
			if(carToChangeTo == UnitDefinition.UnitType.CAR1){
				currentCarSelectedInt = 0;
			}
			else if(carToChangeTo == UnitDefinition.UnitType.CAR2){
				currentCarSelectedInt = 1;
			}		
			else if(carToChangeTo == UnitDefinition.UnitType.CAR3){
				currentCarSelectedInt = 2;
			}			
			else if(carToChangeTo == UnitDefinition.UnitType.CAR4){
				currentCarSelectedInt = 3;
			}			
			else if(carToChangeTo == UnitDefinition.UnitType.CAR5){
				currentCarSelectedInt = 4;
			}
			else if(carToChangeTo == UnitDefinition.UnitType.CAR6){
				currentCarSelectedInt = 5;
			}
			else if(carToChangeTo == UnitDefinition.UnitType.CAR7){
				currentCarSelectedInt = 6;
			}
			else if(carToChangeTo == UnitDefinition.UnitType.CAR8){
				currentCarSelectedInt = 7;
			}
			else if(carToChangeTo == UnitDefinition.UnitType.CAR9){
				currentCarSelectedInt = 8;
			}
			
			// Picking the car already shown does nothing, though the debounce time has already
			// been taken.
			if(carBeforeSelectionWasMade == currentCarSelectedInt){
				return;
			}
			
			// Only an owned car is saved as the in-game car; a locked one is just shown, with the
			// purchase flow.
			if(PlayerOwnsTheCarSelected()){
				SetCurrentCarToBeUsedInGame(currentCarSelectedInt);
				carSelectGuiManager.CarSelected(true);
			}
			else{
				carSelectGuiManager.CarSelected(false);
			}
		}
	}
	
	private bool PlayerOwnsTheCarSelected(){
		// Ownership is a PlayerPrefs value of 1 under the car's unlock key; a missing key reads as
		// 0, not owned.
		return PlayerPrefs.GetInt(PlayerPrefsStrings.UnlockedCar[currentCarSelectedInt], 0) == 1 ? true : false;
	}
	
	public void ConfirmCarPurchaseBtnPressed(bool acceptPurchase){
		if(acceptPurchase){
			if(carPurchaseManager.AttemptToBuyCar(currentCarSelectedInt)){
				Debug.LogWarning("You bought the car!");
				SetCurrentCarToBeUsedInGame(currentCarSelectedInt);
				// The three success animations are started by name, each on its own component.
				carSelectGuiManager.StartCoroutine("CarBoughtNowSoAnimateMenus");
				boughtCarCamEffect.StartCoroutine("PerformCameraEffect");
				boughtCarFlashManager.StartCoroutine("AnimateText");
			}
			else{
				Debug.LogWarning("Not enough coins or bought car already");
				ShowGoToShopPopup();
			}
		}
		else{
			// Declining reverts the shown index in memory only; PlayerPrefs still hold the last
			// saved car.
			currentCarSelectedInt = previousPurchasedCarSelected;
			carSelectGuiManager.StartCoroutine("CarBoughtNowSoAnimateMenus");
		}
	}
	
	private void SetCurrentCarToBeUsedInGame(int car){
		PlayerPrefs.SetInt(PlayerPrefsStrings.CarSelected, car);	
	}
	
	public void ConfirmUpgradePurchaseBtnPressed(bool acceptPurchase){
		// Presses within 1.5 s of the last one are ignored, even when acceptPurchase is false, so
		// a double tap buys once.
		if(timeLastThingPurchased + 1.5f < Time.time){
			timeLastThingPurchased = Time.time;
			if(acceptPurchase){
				// Price, car and type come from static fields on CarSelectUpgradePanel, which must
				// already hold the upgrade being bought.
				if(CoinsManager.instance.RequestExpendableSpend(CarSelectUpgradePanel.priceForUpgrade, TweenTimeReferences.timeForCarSelectButtonsToChangePosition) == true){
					UpgradesPurchaseManager.Upgrade(CarSelectUpgradePanel.carSelected ,CarSelectUpgradePanel.upgradeType);
					StartCoroutine(carSelectGuiManager.UpgradeBoughtSoAnimateStuff(CarSelectUpgradePanel.upgradeType));
				}
				else{
					ShowGoToShopPopup();
				}
			}
		}
	}
	
	private void ShowGoToShopPopup(){
		// Loads the popup only if a window manager exists and no such popup is open, so repeated
		// failures show a single popup.
		if(WindowManager.defaultManager != null && 
			WindowManager.defaultManager.getWindowOfType<GoToShopPopupWindow>() == null){
			WindowManager.defaultManager.LoadWindow<GoToShopPopupWindow>("GoToShopPopupWindow", delegate(GoToShopPopupWindow window) {
			});
		}
	}
	
	public void SetCarColour(int colourToSetTo){
		PlayerPrefs.SetInt(PlayerPrefsStrings.ColourOnCar[currentCarSelectedInt], colourToSetTo);
		// Saves before messaging, because the changer's single-argument SetCarColour reads the
		// colour from PlayerPrefs.
		carSelectCarColourChanger.SendMessage("SetCarColour", currentCarSelectedInt);
	}
	
	public void CycleColours(){
		carSelectCarColourChanger.CycleCarColour(currentCarSelectedInt);
	}
}
