/*
 * Keeps the coin, fuel and Dallenex level displays current and shows, hides or slides in the whole
 * panel. It listens to coin and fuel change events and to DallenexClientAPI login and progress
 * events, and answers each with text and bar updates. Start copies inspector references into
 * static fields so that other scripts can call the static ShowGui, HideGui and TweenGuiIn without
 * a reference. Those static calls depend on some instance's Start having run. Three inspector
 * booleans act as one-shot test triggers checked in Update.
 */
using UnityEngine;
using System.Collections;

public class CoinsAndLevelGuiManager : MonoBehaviour
{
    /// <summary>
    /// One-shot test trigger: setting it true slides the panel in once on the next Update, and it
    /// then resets to false.
    /// </summary>
    public bool testTweenIn = false;

    /// <summary>
    /// One-shot triggers that add or spend one unit of fuel through FuelManager on the next Update,
    /// then reset.
    /// </summary>
    public bool addFuel;
    public bool subtractFuel;

	/// <summary>
	/// Assigned only while null, so the first instance to enable or start keeps it. OnDisable does
	/// not clear it.
	/// </summary>
	public static CoinsAndLevelGuiManager instance;
	
	public GameObject allGos;
    /// <summary>
    /// Static copies filled in Start. The static methods read these, so the copies stay null until
    /// some instance's Start has run.
    /// </summary>
    public static GameObject allGosStatic;

    public GameObject dallenexBarAndText;
    private static GameObject dallenexBarAndTextStatic;

    public GameObject topRightEmptyGuiBar;
    public GameObject tapjoyFreeCoinsBtn;

    public Transform startInactivePos;
    private static Transform startInactivePosStatic;

	public Transform finishActivePos;
    private static Transform finishActivePosStatic;

    public Transform inactiveTapjoyBtnPos;

	public FlashRendererAnimation flashRendererAnimation;
	public tk2dTextMesh totalCoinsText;
	public tk2dTextMesh fuelRemainingText;

	public tk2dTextMesh dallenexCurrentLevelText;
    public tk2dTextMesh dallenexXpText;
    public tk2dTextMesh dallenexNextLevelText;
    public tk2dTextMesh dallenexNotLoggedInText;

    public GameObject dallenexGosLoggedInTrue;
    public GameObject dallenexGosLoggedInFalse;

    public ChangeBarLength dallenexChangeBarLength;

    public ChangeBarLength fuelChangeBarLength;

	private void OnEnable ()
    {
		CoinsManager.CoinsChanged += StartCoroutineToUpdateTotalCoins;
		FuelManager.FuelChanged += UpdateFuelRemaining;

        ZenroRa.DallenexClientAPI.OnUserLoginStateChange += OnDallenexUserLoginStateChange;
        ZenroRa.DallenexClientAPI.OnProgressGain += this.UpdateDallenexLevel;

        if(instance == null)
        {
            instance = this;
        }
	}
	
	private void OnDisable ()
    {
		CoinsManager.CoinsChanged -= StartCoroutineToUpdateTotalCoins;
		FuelManager.FuelChanged -= UpdateFuelRemaining;

        ZenroRa.DallenexClientAPI.OnUserLoginStateChange -= OnDallenexUserLoginStateChange;
        ZenroRa.DallenexClientAPI.OnProgressGain -= this.UpdateDallenexLevel;
    }
	
	private void Start()
    {
        dallenexBarAndTextStatic = dallenexBarAndText;
		// Shows the current totals right away instead of waiting for the first change event.
		UpdateTotalCoins(CoinsManager.instance.playersTotal);
        UpdateDallenexLevel();

        allGosStatic = this.allGos;
        startInactivePosStatic = this.startInactivePos;
        finishActivePosStatic = this.finishActivePos;

        // Both arguments are ignored, because the method reads FuelManager directly.
        UpdateFuelRemaining(0, 0.0f);

        if (instance == null)
        {
            instance = this;
        }
        SetDallenexText();

        // When tapJoyEnabled is set, the empty bar is moved to the inactive position; otherwise
        // the free coins button is moved there. Only one of the two keeps the visible spot.
        if (GameSettings.instance.definition.tapJoyEnabled)
        {
            topRightEmptyGuiBar.transform.position = inactiveTapjoyBtnPos.position;
        }
        else
        {
            tapjoyFreeCoinsBtn.transform.position = inactiveTapjoyBtnPos.position;
        }
	}

	private void Update()
    {
        if (addFuel)
        {
            addFuel = false;
            FuelManager.instance.AddExpendables(1);
        }

        if (subtractFuel)
        {
            subtractFuel = false;
            FuelManager.instance.RequestExpendableSpend(1);
        }

        if (testTweenIn)
        {
            testTweenIn = false;
            TweenGuiIn();
        }
	}

    private void OnLevelWasLoaded()
    {
        SetDallenexText();
    }

    #region -- Start

    public static void ShowGui()
    {
        if (allGosStatic != null)
        {
            // SetActiveRecursively switches the object and all of its children together.
            allGosStatic.SetActiveRecursively(true);
        }
        if (dallenexBarAndTextStatic != null)
        {
            // The Dallenex bar and text are shown only for a logged-in user.
            dallenexBarAndTextStatic.SetActiveRecursively(ZenroRa.DallenexClientAPI.instance.isLoggedIn);
        }

        // Only run this for when coming from the Career Intro Scene
        if (instance == null && GameObject.Find("CoinsAndLevelGuiManager") != null)
        {
            // When no instance has registered, looks up the manager by object name so that the
            // Dallenex text can still be refreshed.
            instance = GameObject.Find("CoinsAndLevelGuiManager").GetComponent<CoinsAndLevelGuiManager>();
        }

        if (instance != null)
        {
            instance.SetDallenexText();
        }
        else
        {
            Debug.LogWarning("CoinsAndLevelGuiManager is still null so must be playing CarSelectWindow from start (not coming from Main Menu) - otherwise broken!");
        }
    }

    public static void HideGui()
    {
        if (allGosStatic != null)
        {
            allGosStatic.SetActiveRecursively(false);
        }
        Debug.Log("HideGui CoinsAndLevelManager");
    }

    public static void TweenGuiIn()
    {
        // Snaps the panel to the start position, then animates it to the finish position over 1
        // second with no delay. This needs Start to have run and instance to be set.
        allGosStatic.transform.position = startInactivePosStatic.position;
        instance.StartCoroutine(AnimateGameObjectMovement.AnimateSingleGo(allGosStatic, finishActivePosStatic, 0f, 1f));
    }

    #endregion

    #region -- Coins

	// Update the total amount of coins
	private void StartCoroutineToUpdateTotalCoins(int newAmountOfCoins, float delayBeforeCoinAnimation)
    {
		// Runs as a coroutine so that the counter changes only after the delay passed in by the
		// CoinsChanged event.
		StartCoroutine(UpdateTotalCoinsIEnum(newAmountOfCoins, delayBeforeCoinAnimation));
	}
	
	private IEnumerator UpdateTotalCoinsIEnum(int newAmountOfCoins, float delayBeforeCoinAnimation)
    {
		yield return new WaitForSeconds(delayBeforeCoinAnimation);
		flashRendererAnimation.Flash(4f, 4);
		UpdateTotalCoins(newAmountOfCoins);
        SetDallenexText();
	}
	
	private void UpdateTotalCoins(int newAmountOfCoins)
    {
		// The number is formatted through StringExtensions.ThousandSeparate. Commit then rebuilds
		// the tk2d text mesh.
		totalCoinsText.text = StringExtensions.ThousandSeparate(newAmountOfCoins).ToString();
		totalCoinsText.Commit();
	}
    #endregion

    #region -- Fuel

	private void UpdateFuelRemaining(int notUsing, float notUsingF)
    {
        // Shows the current amount over the maximum, for example 3/5.
        fuelRemainingText.text = FuelManager.instance.playersTotal + "/" + FuelManager.instance.maxFuel;
        fuelRemainingText.Commit();
        // Bar size grows linearly at 0.128 per unit of fuel, so 5 units give 0.64.
        fuelChangeBarLength.SetNewSize(FuelManager.instance.playersTotal * 0.128f);
    }
    #endregion

    #region -- Dallenex
    
    private void OnDallenexUserLoginStateChange(ZenroRa.DallenexClientAPI.LoginChangeState change, ZenroRa.User user)
    {
        // Only LOGGED_IN refreshes the display here. Other login changes leave the texts as they
        // are.
        if(change == ZenroRa.DallenexClientAPI.LoginChangeState.LOGGED_IN) {
            SetDallenexText();
        }
    }

    private void UpdateDallenexLevel()
    {
        // Checks that the API instance exists, since SetDallenexText reads it without a check.
        if(ZenroRa.DallenexClientAPI.instance != null) {
            SetDallenexText();
        }
    }

    private void SetDallenexText()
    {
        // When logged in, shows the rank, the XP and rank + 1 as the next level, along with the
        // progress bar. Rank 4 shows 4 and 5.
        if (ZenroRa.DallenexClientAPI.instance.isLoggedIn)
        {
            dallenexCurrentLevelText.text = ZenroRa.DallenexClientAPI.instance.userManager.localUser.progress.rank.ToString();
            dallenexCurrentLevelText.Commit();

            dallenexXpText.text = "XP: " + ZenroRa.DallenexClientAPI.instance.userManager.localUser.progress.exp.ToString();
            dallenexXpText.Commit();

            dallenexNextLevelText.text = (ZenroRa.DallenexClientAPI.instance.userManager.localUser.progress.rank + 1).ToString();
            dallenexNextLevelText.Commit();
            
            // Within this branch isLoggedIn is true, so these lines turn the logged-in group on
            // and the other group off.
            dallenexGosLoggedInTrue.SetActiveRecursively(ZenroRa.DallenexClientAPI.instance.isLoggedIn);
            dallenexGosLoggedInFalse.SetActiveRecursively(!ZenroRa.DallenexClientAPI.instance.isLoggedIn);

            //For Sprite Progress Bar
            dallenexChangeBarLength.SetNewSize(ZenroRa.DallenexClientAPI.instance.userManager.localUser.progress.GetLevel().progressToNextLevel);
        }
        else
        {
            // When logged out, only the XP text is cleared. The level texts keep their last
            // values, and the logged-in group is hidden.
            dallenexXpText.text = string.Empty;
            dallenexXpText.Commit();

            dallenexGosLoggedInTrue.SetActiveRecursively(false);
            dallenexGosLoggedInFalse.SetActiveRecursively(true);
        }
    }

    #endregion
}
