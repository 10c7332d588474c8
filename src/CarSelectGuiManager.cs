/*
 * Drives the car-select menu by sliding the bottom button groups, titles and side buttons between
 * active and inactive anchor transforms, and by refreshing texts, stat bars and slide-out images.
 * Player actions enter through the public methods, which feed two switches: ChangeMenuScreen
 * tracks menuScreen and which bottom group is shown, and ChangeSideButton chooses the side button.
 * Each side change starts coroutines that wait the shared slide time before reading the selected
 * car and upgrade, so text and images change after the slide. Static events tell listeners when
 * the upgrade screen or an upgrade panel opens.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CarSelectGuiManager : MonoBehaviour
{
	/// <summary>
	/// Read by ChangeMenuScreen to ignore a repeated switch to UPGRADES, and by BackBtnPressed to
	/// decide between leaving the window and returning to the car list.
	/// </summary>
	public MenuScreen menuScreen;
    public delegate void OpenedUpgradeScreen();
    /// <summary>
    /// Raised each time ChangeMenuScreen enters UPGRADES. The null check covers the case where
    /// nothing has subscribed.
    /// </summary>
    public static event OpenedUpgradeScreen openedUpgradeScreenEvent;
    public delegate void UpgradeBtnPressed();
    /// <summary>
    /// Raised whenever ChangeSideButton brings in the upgrade side panel.
    /// </summary>
    public static event UpgradeBtnPressed upgradeBtnPressedEvent;


    //***************** Transforms
    //*****************
 
    public Transform rightButtonActivePos;		//	Position of the right side button in active mode
    public Transform rightButtonInactivePos;
    public Transform leftButtonActivePos;
    public Transform leftButtonInactivePos;
    public Transform bottomButtonsActivePos;
    public Transform bottomButtonsInactivePos;
    public Transform bottomTitleActivePos;
    public Transform bottomTitleInactivePos;
    public Transform colourSelectButtonActivePos;
    public Transform bl;
    public Transform bl2;
    public Transform br;
    public Transform bc;
    public Transform mr;
    
    public Transform  guiParent;

	//***************** Text
	//*****************
 
	public tk2dTextMesh carInfoText;
    public tk2dTextMesh purchaseAmountText;
    
    /// <summary>
    /// One label per car, indexed by car number and filled from carName(i) in Start.
    /// </summary>
    public tk2dTextMesh[] carButtonsNames;

	//***************** Button Gameobjects
	//*****************
 
    public GameObject carsButtons;
    public GameObject purchaseCheckButtons;
    public GameObject upgradeButtons;

    public GameObject raceButton;
	public GameObject nextButton;
    public GameObject colourSelectBtn;
    
    public GameObject leftBuyButton;      
    public GameObject leftUpgradeButton;      
 
    public GameObject bottomTitle_Upgrades;
    public GameObject bottomTitle_Cars;

 



    //***************** Miscellaneous
    //*****************
    float delayAfterBuyingCar = 2;
    GameObject menuScreenGoToChangeTo;
    /// <summary>
    /// The bottom group shown last. ChangeMenuScreen slides it out as the next group comes in, then
    /// stores the new group here.
    /// </summary>
    GameObject oldMenuScreenGoToRemove;

    //***************** Upgrade screen
    //*****************
    public Renderer airBrakesUpgradeAvailability_Available;
    public Renderer airBrakesUpgradeAvailability_NotAvailable1;
    public Renderer airBrakesUpgradeAvailability_NotAvailable2;
    public Renderer[] ticks;
    
    /// <summary>
    /// 1 ENGINE, 2 BODYKIT, 3 BOOST, 4 BRAKES, set by OpenUpgradeSidePanel. It stays 0 until the
    /// first panel opens, and it is used minus one as an index into the upgrade sprite and position
    /// arrays.
    /// </summary>
    int currentUpgradeSelected = 0;

    /// <summary>
    /// Static copy for other classes. It is reset to 0 in Start and on every car selection, so it
    /// reads 0 until an upgrade panel is opened for the current car.
    /// </summary>
    public static int currentUpgradeSelectedStatic = 0;


    //***************** Cars button/image thingys
    //*****************

    
    public GeekSpriteReference[] carsSpriteRefs;
    public GeekSprite carSpriteOnSlideOut;
    public Transform[] carImagePositions;
    public GeekSpriteReference[] upgradesSpriteRefs;
    public GeekSprite upgradeSpritesOnSlideOut;
    public Transform[] upgradeImagePositions;
    /// <summary>
    /// Stored so that ChangeTextAfterDelay, which runs after a wait, passes the last opened upgrade
    /// type to the panel.
    /// </summary>
    UpgradesPurchaseManager.UpgradeType upgradeTypeToLoadAfterYield;

    //*****************  REF
    //*****************

    public LoadCarModels loadCarModels;
    public CarSelectButtonHandler carSelectButtonHandler;
    public CarCosts carCosts;
    public CarSelectStatBars carSelectStatBars;
    public ChangeActiveStatesOfButtons changeActiveStatesOfButtons_Cars;
    public ChangeActiveStatesOfButtons changeActiveStatesOfButtons_Upgrades;
    public CarSelectUpgradePanel carSelectUpgradePanel;
    public InstructionPopupManager instructionPopupManager;
    public UpgradeSoundClips upgradeSoundClips;

 
	//--------------------------------------------------

	void Start()
	{
		currentUpgradeSelectedStatic = 0;
		SetCarNames();
		
        // Car button states are offset by one: car 0 gives state 1 and car 2 gives state 3. The
        // upgrades row starts at state 0.
        changeActiveStatesOfButtons_Cars.SetStates(StaticCarStats.instance.carSelectedPP()+1);
		changeActiveStatesOfButtons_Upgrades.SetStates(0);

		
		// The starting layout shows the next and colour select buttons, and keeps the race and buy
		// buttons off screen.
		ChangeSideButton(nextButton);	
		carSelectStatBars.UpdateStatBars();
		carSelectStatBars.StopFlashingStatBars();

		SetTicksForUnlockedCars();
	}
	
	//--------------------------------------------------
	
	void SetCarNames()
	{
		for(int i=0; i<carButtonsNames.Length; i++)
		{
			carButtonsNames[i].text = StaticCarStats.instance.carName(i);
			carButtonsNames[i].Commit();
		}
	}
	
	//--------------------------------------------------
	
	public void ChangeMenuScreen(MenuScreen screenToChangeTo)
	{
        // Opening upgrades while already on upgrades does nothing, so the title and bottom group
        // are not animated twice.
        if (screenToChangeTo==MenuScreen.UPGRADES && menuScreen==MenuScreen.UPGRADES)
        {
            return;
        }
        // The car model reloads only when neither the old nor the new screen is UPGRADES. For
        // example, CARS to PURCHASE_CHECK reloads it, while CARS to UPGRADES and UPGRADES to CARS
        // do not.
        if (screenToChangeTo != MenuScreen.UPGRADES && menuScreen != MenuScreen.UPGRADES)
        {
            loadCarModels.LoadNewCar(carSelectButtonHandler.currentCarSelectedInt);
        }

        // menuScreen is recorded before the PURCHASE_CHECK return below, so BackBtnPressed still
        // sees the purchase screen.
        menuScreen = screenToChangeTo;
		if(screenToChangeTo == MenuScreen.CARS)
		{
            menuScreenGoToChangeTo = carsButtons;
            instructionPopupManager.AttemptShowInstruction(InstructionPopupManager.InstructionType.FIRST_CAR_TO_BUY);
            carSelectStatBars.ResetUpgradeBars();
            // The cars title slides in and the upgrades title slides out. The UPGRADES branch
            // passes them the other way round.
            StartCoroutine(AnimateGameObjectMovement.AnimateGosInThenOut(bottomTitle_Cars, bottomTitle_Upgrades,
				                                                             bottomTitleActivePos, bottomTitleInactivePos,
				                                                             0, TweenTimeReferences.timeForCarSelectButtonsToChangePosition));
		}
		else if(screenToChangeTo == MenuScreen.UPGRADES)
		{
			menuScreenGoToChangeTo = upgradeButtons;
            instructionPopupManager.AttemptShowInstruction(InstructionPopupManager.InstructionType.FIRST_UPGRADE);
            instructionPopupManager.AttemptShowInstruction(InstructionPopupManager.InstructionType.BOUGHT_CAR_WITH_AIRBRAKES);
            StartCoroutine(AnimateGameObjectMovement.AnimateGosInThenOut(bottomTitle_Upgrades, bottomTitle_Cars,
				                                                             bottomTitleActivePos, bottomTitleInactivePos,
				                                                             0, TweenTimeReferences.timeForCarSelectButtonsToChangePosition));
        
			if(openedUpgradeScreenEvent != null)
			{
				openedUpgradeScreenEvent();
			}
		}
		else if(screenToChangeTo == MenuScreen.PURCHASE_CHECK)
		{
			// PURCHASE_CHECK leaves the bottom groups and oldMenuScreenGoToRemove as they are.
			return;
		}
		else if(screenToChangeTo == MenuScreen.NONE)
		{
			// A null incoming group means the call below only slides the previous group out.
			menuScreenGoToChangeTo = null;
		}
		
		// The new group moves to the active anchor and the previously shown group moves to the
		// inactive one.
		StartCoroutine(AnimateGameObjectMovement.AnimateGosInThenOut(menuScreenGoToChangeTo, oldMenuScreenGoToRemove,
					                                                 bottomButtonsActivePos, bottomButtonsInactivePos, 
					                                                 0, TweenTimeReferences.timeForCarSelectButtonsToChangePosition));
		
		// Every screen change that gets this far clears the upgrades row back to state 0.
		changeActiveStatesOfButtons_Upgrades.SetStates(0);
	
		// Recording the group here lets the next call know what to remove.
		oldMenuScreenGoToRemove = menuScreenGoToChangeTo;
	}

	//--------------------------------------------------
    
    void ChangeSideButton(GameObject objectToChangeTo)
	{
		// Defaults to no out-then-in replay of the left button.
		ChangeSideButton(objectToChangeTo, false);
	}
	
	//--------------------------------------------------
    
    void ChangeSideButton(GameObject objectToChangeTo, bool animateButtonOutThenBackIn)
	{
		// The branch is chosen by which button should be shown. nextButton and raceButton swap
		// places on the right, leftBuyButton and leftUpgradeButton use the left anchors, and any
		// other value, including null, parks every side button.
		if(objectToChangeTo == nextButton)
		{
			//----------------- RS
			StartCoroutine( AnimateGameObjectMovement.AnimateGosInThenOut(nextButton, raceButton, 
				                                                          rightButtonActivePos, rightButtonInactivePos, 
				                                                          0, TweenTimeReferences.timeForCarSelectButtonsToChangePosition));
			//------------------- LS
			StartCoroutine( AnimateGameObjectMovement.AnimateSingleGo(leftBuyButton, 
				                                                      leftButtonInactivePos, 
				                                                      0, TweenTimeReferences.timeForCarSelectButtonsToChangePosition));

			//------------------- CSC
			StartCoroutine( AnimateGameObjectMovement.AnimateSingleGo(colourSelectBtn, 
				                                                      colourSelectButtonActivePos, 
				                                                      0, TweenTimeReferences.timeForCarSelectButtonsToChangePosition));
		}
		else if(objectToChangeTo == raceButton)
		{
			//----------------- RS
			StartCoroutine( AnimateGameObjectMovement.AnimateGosInThenOut(raceButton, nextButton, 
				                                                          rightButtonActivePos, rightButtonInactivePos, 
				                                                          0, TweenTimeReferences.timeForCarSelectButtonsToChangePosition));
			//------------------- LS
			StartCoroutine( AnimateGameObjectMovement.AnimateSingleGo(leftBuyButton, 
				                                                      leftButtonInactivePos, 
				                                                      0, TweenTimeReferences.timeForCarSelectButtonsToChangePosition));
			// Both left buttons go out, so the race screen shows neither the buy nor the upgrade
			// panel.
			StartCoroutine( AnimateGameObjectMovement.AnimateSingleGo(leftUpgradeButton, 
				                                                      leftButtonInactivePos, 
				                                                      0, TweenTimeReferences.timeForCarSelectButtonsToChangePosition));
		}
        else if (objectToChangeTo == leftBuyButton)
		{
			//----------------- RS
			StartCoroutine( AnimateGameObjectMovement.AnimateSingleGo(nextButton, 
				                                                      rightButtonInactivePos, 
				                                                      0, TweenTimeReferences.timeForCarSelectButtonsToChangePosition));
			StartCoroutine( AnimateGameObjectMovement.AnimateSingleGo(raceButton, 
				                                                      rightButtonInactivePos, 
				                                                      0, TweenTimeReferences.timeForCarSelectButtonsToChangePosition));
			//------------------- LS
			if(animateButtonOutThenBackIn)
			{
				// With the flag set, leftBuyButton is passed to AnimateGosInThenOut as both the
				// incoming and the outgoing object.
				StartCoroutine( AnimateGameObjectMovement.AnimateGosInThenOut(leftBuyButton, leftBuyButton,
					                                                              leftButtonActivePos, leftButtonInactivePos, 
					                                                              0, TweenTimeReferences.timeForCarSelectButtonsToChangePosition));
			}
			else
			{
				StartCoroutine( AnimateGameObjectMovement.AnimateSingleGo(leftBuyButton, 
					                                                      leftButtonActivePos, 
					                                                      0, TweenTimeReferences.timeForCarSelectButtonsToChangePosition));
			}

			// The car slide-out image is swapped only after the slide time, once the selected car
			// index is final.
			StartCoroutine(ChangeCarSpriteOnSlideOut());


		}
        else if(objectToChangeTo == leftUpgradeButton)
        {
			//----------------- RS
			StartCoroutine( AnimateGameObjectMovement.AnimateSingleGo(nextButton, 
				                                                      rightButtonInactivePos, 
				                                                      0, TweenTimeReferences.timeForCarSelectButtonsToChangePosition));
			//------------------- LS
			if(animateButtonOutThenBackIn)
			{
                StartCoroutine(AnimateGameObjectMovement.AnimateGosInThenOut(leftUpgradeButton, leftUpgradeButton,
					                                                             leftButtonActivePos, 
					                                                             leftButtonInactivePos, 
					                                                             0, TweenTimeReferences.timeForCarSelectButtonsToChangePosition));
			}
			else
			{
				StartCoroutine( AnimateGameObjectMovement.AnimateSingleGo(leftUpgradeButton, 
					                                                      leftButtonActivePos, 
					                                                      0, TweenTimeReferences.timeForCarSelectButtonsToChangePosition));
			}
            
            // Stat bars refresh, then show the gain for the upgrade that OpenUpgradeSidePanel has
            // just set.
            carSelectStatBars.UpdateStatBars();
            carSelectStatBars.ShowBarUpgradeGain(currentUpgradeSelected);
            StartCoroutine(ChangeUpgradeSpriteOnSlideOut());

			// Listeners hear this on every upgrade panel opening, including the return at the end
			// of UpgradeBoughtSoAnimateStuff.
			if(upgradeBtnPressedEvent != null)
			{
				upgradeBtnPressedEvent();
			}
        }
		else
		{
			//----------------- RS
			StartCoroutine( AnimateGameObjectMovement.AnimateSingleGo(nextButton, 
				                                                      rightButtonInactivePos, 
				                                                      0, TweenTimeReferences.timeForCarSelectButtonsToChangePosition));
			StartCoroutine( AnimateGameObjectMovement.AnimateSingleGo(raceButton, 
				                                                      rightButtonInactivePos, 
				                                                      0, TweenTimeReferences.timeForCarSelectButtonsToChangePosition));
			//------------------- LS
			StartCoroutine( AnimateGameObjectMovement.AnimateSingleGo(leftBuyButton, 
				                                                      leftButtonInactivePos, 
				                                                      0, TweenTimeReferences.timeForCarSelectButtonsToChangePosition));
			StartCoroutine( AnimateGameObjectMovement.AnimateSingleGo(leftUpgradeButton, 
				                                                      leftButtonInactivePos, 
				                                                      0, TweenTimeReferences.timeForCarSelectButtonsToChangePosition));
		}
		
		// Flashing continues only while the upgrade panel or the race button is showing, because
		// those views keep the upgrade gain on the bars.
		if(objectToChangeTo != leftUpgradeButton && objectToChangeTo != raceButton)
		{
			carSelectStatBars.StopFlashingStatBars();
		}
		
		// Every branch ends by scheduling the text refresh for after the slide.
		StartCoroutine( ChangeTextAfterDelay(TweenTimeReferences.timeForCarSelectButtonsToChangePosition) );
	}
	
	//--------------------------------------------------
	
	IEnumerator ChangeTextAfterDelay(float delayBeforeChangingText)
	{
		// The wait uses the shared slide time, which is the same value every caller passes in.
		yield return new WaitForSeconds(TweenTimeReferences.timeForCarSelectButtonsToChangePosition);
		
        // The upgrade panel gets the last opened upgrade type with the current car.
        carSelectUpgradePanel.SetUpgradeTypeAndCarSelected(upgradeTypeToLoadAfterYield, carSelectButtonHandler.currentCarSelectedInt);
        
        carInfoText.text = StaticCarStats.instance.carName(carSelectButtonHandler.currentCarSelectedInt);
        carInfoText.Commit();

        // The price is looked up by car index in carCosts and formatted by ThousandSeparate before
        // it is shown.
        purchaseAmountText.text = StringExtensions.ThousandSeparate(carCosts.carCosts[carSelectButtonHandler.currentCarSelectedInt]);
        purchaseAmountText.Commit();

        SetAirBrakesAvailabilityText();

        // Syncs the side bar graphic with currentUpgradeSelected, which may still be 0 before any
        // upgrade has been chosen.
        carSelectStatBars.UpdateUpgradeGraphicalRepresentationOnSideBar(currentUpgradeSelected);
	}
    
	//--------------------------------------------------

	IEnumerator ChangeCarSpriteOnSlideOut()
	{
		yield return new WaitForSeconds(TweenTimeReferences.timeForCarSelectButtonsToChangePosition);
		// The car index is read after the wait, so a selection made during the slide is the one
		// displayed.
		int carSelected = carSelectButtonHandler.currentCarSelectedInt;
		carSpriteOnSlideOut.SwapSprite(carsSpriteRefs[carSelected]);
		carSpriteOnSlideOut.transform.position = carImagePositions[carSelected].position;
    }

	//--------------------------------------------------
	
	IEnumerator ChangeUpgradeSpriteOnSlideOut()
	{
		yield return new WaitForSeconds(TweenTimeReferences.timeForCarSelectButtonsToChangePosition);
		// Expects currentUpgradeSelected from 1 to 4. For example, ENGINE (1) reads element 0 of
		// both arrays.
		upgradeSpritesOnSlideOut.SwapSprite(upgradesSpriteRefs[currentUpgradeSelected-1]);
		upgradeSpritesOnSlideOut.transform.position = upgradeImagePositions[currentUpgradeSelected-1].position;
    }

	//--------------------------------------------------
    
    public void OpenUpgradeSidePanel(UpgradesPurchaseManager.UpgradeType upgradeType)
    {
	   // Brakes cannot be opened on a car without the air brake upgrade, and in that case nothing
	   // changes.
	   if(upgradeType == UpgradesPurchaseManager.UpgradeType.BRAKES && !StaticCarStats.instance.airBrakeUpgradeAvailableOnCar(carSelectButtonHandler.currentCarSelectedInt))
	   {
	   		return;
	   }

        // Maps the type to 1 to 4. Any other type leaves currentUpgradeSelected at its previous
        // value.
        if(upgradeType == UpgradesPurchaseManager.UpgradeType.ENGINE)
		{
			currentUpgradeSelected = 1;
		}
		if(upgradeType == UpgradesPurchaseManager.UpgradeType.BODYKIT)
		{
			currentUpgradeSelected = 2;
		}
        if(upgradeType == UpgradesPurchaseManager.UpgradeType.BOOST)
		{
			currentUpgradeSelected = 3;
		}
        if(upgradeType == UpgradesPurchaseManager.UpgradeType.BRAKES)
		{
			currentUpgradeSelected = 4;
		}
       
        currentUpgradeSelectedStatic = currentUpgradeSelected;
	   
	   // This must be stored before ChangeSideButton, whose delayed text refresh reads it.
	   upgradeTypeToLoadAfterYield = upgradeType;
	   
	   // With the flag set, the left upgrade button replays its slide even when it is already
	   // shown.
	   ChangeSideButton(leftUpgradeButton, true);
	   changeActiveStatesOfButtons_Upgrades.SetStates(currentUpgradeSelected);
       
        // Shows the gain again after ChangeSideButton has already done so, using the same index.
        carSelectStatBars.ShowBarUpgradeGain(currentUpgradeSelected);
   }
   
	//--------------------------------------------------
    
    public IEnumerator UpgradeBoughtSoAnimateStuff(UpgradesPurchaseManager.UpgradeType upgradeType)
    {
        // The race button comes in and both left panels go out while the purchase plays.
        ChangeSideButton(raceButton, true);
        // The wait covers the button slide plus the renderer flash before the bars update.
        yield return new WaitForSeconds(TweenTimeReferences.timeForCarSelectButtonsToChangePosition + TweenTimeReferences.totalTimeForRendererToFlash);

        carSelectStatBars.UpdateStatBars();
        // Needs loadCarModels.carGo to carry an Animation component with a clip named CarRev.
        loadCarModels.carGo.GetComponent<Animation>().Play("CarRev");
        
        if(upgradeType == UpgradesPurchaseManager.UpgradeType.ENGINE)
        {
            upgradeSoundClips.PlaySound(upgradeSoundClips.engineUpgradeSound);
        }
        else if(upgradeType == UpgradesPurchaseManager.UpgradeType.BODYKIT)
        {
            upgradeSoundClips.PlaySound(upgradeSoundClips.bodykitUpgradeSound);
        }
        else if(upgradeType == UpgradesPurchaseManager.UpgradeType.BOOST)
        {
            upgradeSoundClips.PlaySound(upgradeSoundClips.boostUpgradeSound);
        }
        else if(upgradeType == UpgradesPurchaseManager.UpgradeType.BRAKES)
        {
            upgradeSoundClips.PlaySound(upgradeSoundClips.brakesUpgradeSound);
        }
        
        // After the bars have had time to scale, the upgrade panel slides back in for the same
        // upgrade.
        yield return new WaitForSeconds(TweenTimeReferences.timeForGuiBarsToScale);
        ChangeSideButton(leftUpgradeButton);
    }
	
	//--------------------------------------------------
	
	public void BackBtnPressed()
	{
        print(menuScreen);

		// From the car list or the purchase check, Back loads the main menu. The callback closes
		// this window once loading is done.
		if(menuScreen == MenuScreen.CARS ||
			menuScreen == MenuScreen.PURCHASE_CHECK)
		{
			LoadingWindow.Load<MainMenuWindow>("MainMenuWindow", delegate {
				WindowManager.defaultManager.getWindowOfType<CarSelectWindow>().Close();
			});
		}	
		else if(menuScreen == MenuScreen.UPGRADES || menuScreen == MenuScreen.NONE)
		{
			// From upgrades or NONE, Back returns to the car list. The model does not reload here
			// because the old screen may be UPGRADES.
			ChangeMenuScreen(MenuScreen.CARS);
			// Clearing all side buttons first, then showing next, starts both sets of coroutines
			// in the same frame.
			ChangeSideButton(null);
			ChangeSideButton(nextButton);
		}
		
		
    }

    //--------------------------------------------------

    public void OpenUpgradesScreen()
    {
        changeActiveStatesOfButtons_Upgrades.SetStates(0);
        ChangeMenuScreen(MenuScreen.UPGRADES);
        ChangeSideButton(raceButton);
		// AlertsJH runs the coroutine by name with the string argument, so the name must match a
		// method on AlertsJH.
		AlertsJH.instance.StartCoroutine("TryTriggerAlertIenum", "UpgradeScreenOpened");
    }
	
	//--------------------------------------------------

	public void CarSelected(bool owned)
	{
        // An owned car shows next and loads its model. An unowned car shows the buy panel and
        // enters PURCHASE_CHECK, where ChangeMenuScreen may load the model.
        if(owned)
		{
			ChangeSideButton(nextButton);
            loadCarModels.LoadNewCar(carSelectButtonHandler.currentCarSelectedInt);
        }
		else
		{
			ChangeSideButton(leftBuyButton, true);
			ChangeMenuScreen(MenuScreen.PURCHASE_CHECK);
		}
		
        // A new car selection clears the static upgrade choice.
        currentUpgradeSelectedStatic = 0;
		
		carSelectStatBars.UpdateStatBars();
		
		// Uses the same plus-one offset as Start.
		changeActiveStatesOfButtons_Cars.SetStates(carSelectButtonHandler.currentCarSelectedInt+1);
	}
	
	//--------------------------------------------------
    
    public  IEnumerator CarBoughtNowSoAnimateMenus()
	{
		// Camera input is off while the purchase sequence runs, and every side button slides out.
		GlobalCameraInputHandler.SetEnabled(false);
		ChangeSideButton(null);
        // delayAfterBuyingCar is in seconds.
        yield return new WaitForSeconds(delayAfterBuyingCar);
    	GlobalCameraInputHandler.SetEnabled(true);
		ChangeSideButton(raceButton);
		// Going from PURCHASE_CHECK to UPGRADES does not reload the car, because the target is
		// UPGRADES.
		ChangeMenuScreen(MenuScreen.UPGRADES);
	}
	
	//--------------------------------------------------
	
	void SetAirBrakesAvailabilityText()
	{
		// One renderer is on when air brakes are available, and the two others are on when they
		// are not.
		airBrakesUpgradeAvailability_Available.enabled =
			StaticCarStats.instance.airBrakeUpgradeAvailableOnCar(carSelectButtonHandler.currentCarSelectedInt);
		airBrakesUpgradeAvailability_NotAvailable1.enabled =
			!StaticCarStats.instance.airBrakeUpgradeAvailableOnCar(carSelectButtonHandler.currentCarSelectedInt);
		airBrakesUpgradeAvailability_NotAvailable2.enabled =
			!StaticCarStats.instance.airBrakeUpgradeAvailableOnCar(carSelectButtonHandler.currentCarSelectedInt);
    }
	
	//--------------------------------------------------
	
	void SetTicksForUnlockedCars()
	{
		for(int i=0; i<ticks.Length; i++)
		{
			// A tick shows only when the stored value is exactly 1. A missing key reads 0. ticks
			// must not be longer than PlayerPrefsStrings.UnlockedCar.
			ticks[i].enabled = PlayerPrefs.GetInt(PlayerPrefsStrings.UnlockedCar[i], 0) == 1;
		}
	}
	
	//--------------------------------------------------
	
	public enum MenuScreen
	{
		CARS,
		PURCHASE_CHECK,
		UPGRADES,
		NONE
	}
}
