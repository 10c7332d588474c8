/*
 * Routes presses on the car select screen's InputElement buttons to CarSelectButtonHandler and
 * plays the click sound for each press handled. OnEnable subscribes shared handler methods to each
 * button's inputAction event, and OnDisable removes the same subscriptions. The listener therefore
 * reacts only while enabled. Each handler acts only on PRESS and tells buttons apart by comparing
 * the sender with the stored fields. Car and colour buttons also need the input to count as a
 * click. Adding a button takes a field, a subscription, an unsubscription and a branch in the
 * right handler.
 */
using UnityEngine;

public class CarSelectButtonListener : MonoBehaviour {
	//buttons
	public InputElement nextBtn;
	public InputElement nextBtnOnBlueBars;
	public InputElement raceBtn;
	public InputElement backBtn;
	public InputElement resetCarUpgrades;
	public InputElement yesPurchaseBtn;
	public InputElement noPurchaseBtn;
	public InputElement engineScreenBtn;
	public InputElement boostScreenBtn;
	public InputElement airBrakeScreenBtn;
	public InputElement bodyScreenBtn;
	public InputElement selectCar1Btn;
	public InputElement selectCar2Btn;
	public InputElement selectCar3Btn;
	public InputElement selectCar4Btn;
	public InputElement selectCar5Btn;
	public InputElement selectCar6Btn;
	public InputElement selectCar7Btn;
	public InputElement selectCar8Btn;
	public InputElement selectCar9Btn;
	public InputElement buyCarBtn;
	public InputElement buyUpgradeBtn;
	public InputElement colour0;
	public InputElement colour1;
	public InputElement colour2;
	public InputElement colour3;
	public InputElement colour4;
	public InputElement colour5;
	
	public InputElement cycleColoursBtn;
	
	/// <summary>
	/// Kept between presses; if no branch matches the sender, the previous value, or the enum
	/// default on first use, is passed on.
	/// </summary>
	private UnitDefinition.UnitType car;
	
	public CarSelectButtonHandler carSelectButtonHandler;
	private CarSelectWindow carSelectWindow;
	
	void OnEnable(){
		// The six navigation and confirm buttons share ChangeMenuScreenBtn, which picks the action
		// by sender.
		nextBtn.inputAction +=new InputElement.OnInputAction(ChangeMenuScreenBtn);
		nextBtnOnBlueBars.inputAction +=new InputElement.OnInputAction(ChangeMenuScreenBtn);
		raceBtn.inputAction +=new InputElement.OnInputAction(ChangeMenuScreenBtn);
		backBtn.inputAction +=new InputElement.OnInputAction(ChangeMenuScreenBtn);
		yesPurchaseBtn.inputAction +=new InputElement.OnInputAction(ChangeMenuScreenBtn);
		noPurchaseBtn.inputAction +=new InputElement.OnInputAction(ChangeMenuScreenBtn);
		
		// All four upgrade category buttons share UpgradeBtnTypePressed, which maps each to an
		// UpgradesPurchaseManager.UpgradeType.
		engineScreenBtn.inputAction +=new InputElement.OnInputAction(UpgradeBtnTypePressed);
		boostScreenBtn.inputAction +=new InputElement.OnInputAction(UpgradeBtnTypePressed);
		airBrakeScreenBtn.inputAction +=new InputElement.OnInputAction(UpgradeBtnTypePressed);
		bodyScreenBtn.inputAction +=new InputElement.OnInputAction(UpgradeBtnTypePressed);
		
		// All nine car buttons share SelectCarBtn.
		selectCar1Btn.inputAction +=new InputElement.OnInputAction(SelectCarBtn);
		selectCar2Btn.inputAction +=new InputElement.OnInputAction(SelectCarBtn);
		selectCar3Btn.inputAction +=new InputElement.OnInputAction(SelectCarBtn);
		selectCar4Btn.inputAction +=new InputElement.OnInputAction(SelectCarBtn);
		selectCar5Btn.inputAction +=new InputElement.OnInputAction(SelectCarBtn);
		selectCar6Btn.inputAction +=new InputElement.OnInputAction(SelectCarBtn);
		selectCar7Btn.inputAction +=new InputElement.OnInputAction(SelectCarBtn);
		selectCar8Btn.inputAction +=new InputElement.OnInputAction(SelectCarBtn);
		selectCar9Btn.inputAction +=new InputElement.OnInputAction(SelectCarBtn);
		
		// Buying a car and buying an upgrade each have their own handler, which always confirms.
		buyCarBtn.inputAction +=new InputElement.OnInputAction(BuyCarBtn);
		buyUpgradeBtn.inputAction +=new InputElement.OnInputAction(BuyUpgradeBtn);
		
		// The six colour swatches share ColourChange, which turns the sender into a colour number.
		colour0.inputAction +=new InputElement.OnInputAction(ColourChange);
		colour1.inputAction +=new InputElement.OnInputAction(ColourChange);
		colour2.inputAction +=new InputElement.OnInputAction(ColourChange);
		colour3.inputAction +=new InputElement.OnInputAction(ColourChange);
		colour4.inputAction +=new InputElement.OnInputAction(ColourChange);
		colour5.inputAction +=new InputElement.OnInputAction(ColourChange);
		
		cycleColoursBtn.inputAction +=new InputElement.OnInputAction(CycleColoursBtn);
	}
	
	void OnDisable(){
		// Each -= builds a new delegate over the same method and target. Delegates with equal
		// target and method compare equal, so this removes the one added in OnEnable.
		nextBtn.inputAction -=new InputElement.OnInputAction(ChangeMenuScreenBtn);
		nextBtnOnBlueBars.inputAction -=new InputElement.OnInputAction(ChangeMenuScreenBtn);
		raceBtn.inputAction -=new InputElement.OnInputAction(ChangeMenuScreenBtn);
		backBtn.inputAction -=new InputElement.OnInputAction(ChangeMenuScreenBtn);
		yesPurchaseBtn.inputAction -=new InputElement.OnInputAction(ChangeMenuScreenBtn);
		noPurchaseBtn.inputAction -=new InputElement.OnInputAction(ChangeMenuScreenBtn);
		
		engineScreenBtn.inputAction -=new InputElement.OnInputAction(UpgradeBtnTypePressed);
		boostScreenBtn.inputAction -=new InputElement.OnInputAction(UpgradeBtnTypePressed);
		airBrakeScreenBtn.inputAction -=new InputElement.OnInputAction(UpgradeBtnTypePressed);
		bodyScreenBtn.inputAction -=new InputElement.OnInputAction(UpgradeBtnTypePressed);
		
		selectCar1Btn.inputAction -=new InputElement.OnInputAction(SelectCarBtn);
		selectCar2Btn.inputAction -=new InputElement.OnInputAction(SelectCarBtn);
		selectCar3Btn.inputAction -=new InputElement.OnInputAction(SelectCarBtn);
		selectCar4Btn.inputAction -=new InputElement.OnInputAction(SelectCarBtn);
		selectCar5Btn.inputAction -=new InputElement.OnInputAction(SelectCarBtn);
		selectCar6Btn.inputAction -=new InputElement.OnInputAction(SelectCarBtn);
		selectCar7Btn.inputAction -=new InputElement.OnInputAction(SelectCarBtn);
		selectCar8Btn.inputAction -=new InputElement.OnInputAction(SelectCarBtn);
		selectCar9Btn.inputAction -=new InputElement.OnInputAction(SelectCarBtn);
		
		buyCarBtn.inputAction -=new InputElement.OnInputAction(BuyCarBtn);
		buyUpgradeBtn.inputAction -=new InputElement.OnInputAction(BuyUpgradeBtn);
		
		colour0.inputAction -=new InputElement.OnInputAction(ColourChange);
		colour1.inputAction -=new InputElement.OnInputAction(ColourChange);
		colour2.inputAction -=new InputElement.OnInputAction(ColourChange);
		colour3.inputAction -=new InputElement.OnInputAction(ColourChange);
		colour4.inputAction -=new InputElement.OnInputAction(ColourChange);
		colour5.inputAction -=new InputElement.OnInputAction(ColourChange);
		
		cycleColoursBtn.inputAction -=new InputElement.OnInputAction(CycleColoursBtn);
	}
	
	void Start () {
		// Looked up once, so WindowManager.defaultManager must exist when Start runs.
		carSelectWindow = WindowManager.defaultManager.getWindowOfType<CarSelectWindow>();
	}
	
	void ChangeMenuScreenBtn (InputElement element, InputElement.InputAction action, IInput input) {
	    if(action == InputElement.InputAction.PRESS){
			// nextBtn and nextBtnOnBlueBars do the same thing, opening the upgrades screen only
			// for an owned car.
			if(element == nextBtn || element == nextBtnOnBlueBars){
				carSelectButtonHandler.NextBtnPressed();
			}
			// Yes and No reach the same confirm method as the buy button, passing true or false.
			if(element == yesPurchaseBtn){
				carSelectButtonHandler.ConfirmCarPurchaseBtnPressed(true);
			}
			if(element == noPurchaseBtn){
				carSelectButtonHandler.ConfirmCarPurchaseBtnPressed(false);
			}
			if(element == backBtn){
				carSelectButtonHandler.BackBtnPressed();
			}
			if(element == raceBtn){
				carSelectButtonHandler.RaceButtonPressed();
			}
			
			// The click sound plays on every PRESS here, even when no branch matched or the
			// handler ignored the request.
			ButtonAndSlideOutSfx.PlaySound(ButtonAndSlideOutSfx.SoundType.BUTTON_PRESS);
		}
	}
	
	void UpgradeBtnTypePressed (InputElement element, InputElement.InputAction action, IInput input) {
	    if(action == InputElement.InputAction.PRESS){
			if(element == engineScreenBtn){
				// The handler opens the matching upgrade side panel, subject to its own debounce.
				carSelectButtonHandler.UpgradeBtnTypePressed(UpgradesPurchaseManager.UpgradeType.ENGINE);
			}
			if(element == boostScreenBtn){
				carSelectButtonHandler.UpgradeBtnTypePressed(UpgradesPurchaseManager.UpgradeType.BOOST);
			}
			if(element == airBrakeScreenBtn){
				carSelectButtonHandler.UpgradeBtnTypePressed(UpgradesPurchaseManager.UpgradeType.BRAKES);
			}
			if(element == bodyScreenBtn){
				carSelectButtonHandler.UpgradeBtnTypePressed(UpgradesPurchaseManager.UpgradeType.BODYKIT);
			}
			
			ButtonAndSlideOutSfx.PlaySound(ButtonAndSlideOutSfx.SoundType.BUTTON_PRESS);
		}
	}
	
	void SelectCarBtn (InputElement element, InputElement.InputAction action, IInput input) {
	    // Unlike the menu buttons, a car button also needs input.IsConsideredClick(); presses that
	    // fail it are ignored with no sound.
	    if(action == InputElement.InputAction.PRESS && input.IsConsideredClick()){
			if(element == selectCar1Btn){
				car = UnitDefinition.UnitType.CAR1;
			}
			if(element == selectCar2Btn){
				car = UnitDefinition.UnitType.CAR2;
			}
			if(element == selectCar3Btn){
				car = UnitDefinition.UnitType.CAR3;
			}
			if(element == selectCar4Btn){
				car = UnitDefinition.UnitType.CAR4;
			}
			if(element == selectCar5Btn){
				car = UnitDefinition.UnitType.CAR5;
			}
			if(element == selectCar6Btn){
				car = UnitDefinition.UnitType.CAR6;
			}
			if(element == selectCar7Btn){
				car = UnitDefinition.UnitType.CAR7;
			}
			if(element == selectCar8Btn){
				car = UnitDefinition.UnitType.CAR8;
			}
			if(element == selectCar9Btn){
				car = UnitDefinition.UnitType.CAR9;
			}
			
			// Passed on even when the car is unchanged; the handler returns early then, but the
			// sound still plays.
			carSelectButtonHandler.CarSelected(car);
			
			ButtonAndSlideOutSfx.PlaySound(ButtonAndSlideOutSfx.SoundType.BUTTON_PRESS);
		}
	}
	
	void TempWindowBtn(InputElement element, InputElement.InputAction action, IInput input) {
	    if(action == InputElement.InputAction.PRESS){
			carSelectButtonHandler.OpenTempBlankWindowBtn();
			
			ButtonAndSlideOutSfx.PlaySound(ButtonAndSlideOutSfx.SoundType.BUTTON_PRESS);
		}
	}
	
	void BuyCarBtn(InputElement element, InputElement.InputAction action, IInput input) {
	    if(action == InputElement.InputAction.PRESS){
			// The buy button always confirms, so it never takes the decline path that restores the
			// previous car.
			carSelectButtonHandler.ConfirmCarPurchaseBtnPressed(true);
			
			ButtonAndSlideOutSfx.PlaySound(ButtonAndSlideOutSfx.SoundType.BUTTON_PRESS);
		}
	}
	
	void BuyUpgradeBtn(InputElement element, InputElement.InputAction action, IInput input) {
	    if(action == InputElement.InputAction.PRESS){
			// Always passes true; the handler's 1.5 s debounce and coin check still apply.
			carSelectButtonHandler.ConfirmUpgradePurchaseBtnPressed(true);
			
			ButtonAndSlideOutSfx.PlaySound(ButtonAndSlideOutSfx.SoundType.BUTTON_PRESS);
		}
	}
	
	void ColourChange (InputElement element, InputElement.InputAction action, IInput input) {
	    if(action == InputElement.InputAction.PRESS && input.IsConsideredClick()){
			// Stays 1 if the sender is none of the six swatches.
			int colour = 1;
			
			if(element == colour0){
				colour = 0;
			}
			if(element == colour1){
				colour = 1;
			}
			if(element == colour2){
				colour = 2;
			}
			if(element == colour3){
				colour = 3;
			}
			if(element == colour4){
				colour = 4;
			}
			if(element == colour5){
				colour = 5;
			}
			
			// Colour numbers 0 to 5 match the range the colour changer cycles through.
			carSelectButtonHandler.SetCarColour(colour);
			
			ButtonAndSlideOutSfx.PlaySound(ButtonAndSlideOutSfx.SoundType.BUTTON_PRESS);
		}
	}
	
	void CycleColoursBtn (InputElement element, InputElement.InputAction action, IInput input) {
	    if(action == InputElement.InputAction.PRESS && input.IsConsideredClick()){
			// Cycling starts from the changer's in-memory colour number, not the saved one.
			carSelectButtonHandler.CycleColours();
			
			ButtonAndSlideOutSfx.PlaySound(ButtonAndSlideOutSfx.SoundType.BUTTON_PRESS);
		}
	}
}
