/*
 * Shows one car-part upgrade in a popup: the part's next level and its price. The chosen part and
 * car are kept in static fields, so they outlive any single popup instance and the static fill
 * helper can read them. A caller either fills an already loaded popup through
 * SetUpgradeTypeAndCarSelected, or has WindowManager load one through DeclarePopupVariables. Both
 * routes map the part to its per-car PlayerPrefs key and its cost table, then pass these to
 * ShowUpgradeDetailsInWindow. That method reads the saved level and sets the title, the price and
 * whether the upgrade button is shown.
 */
using UnityEngine;

public class UpgradesPopupWindow : CorePopupCreator
{
	public tk2dTextMesh titleText;
	public tk2dTextMesh priceText;
	public static int priceForUpgrade;
	
	public static UpgradesPurchaseManager.UpgradeType upgradeType;
	
	/// <summary>
	/// Indexes both the per-car PlayerPrefs key arrays and the first dimension of every cost table.
	/// </summary>
	public static int carSelected;

	/// <summary>
	/// Declared with new, so it hides an inherited member of the same name; code that holds the
	/// popup as UpgradesPopupWindow reaches this field.
	/// </summary>
	public new UnityEngine.GameObject upgradeBtn;
	
	public UpgradeCosts upgradeCosts;
		
	public CarSelectGuiManager carSelectGuiManager;
	
	protected override void Start()
	{
		base.Start();
		
		// Keeps the popup object alive across scene loads.
		DontDestroyOnLoad(this.gameObject);
	}
	
	public void SetUpgradeTypeAndCarSelected(UpgradesPurchaseManager.UpgradeType _upgradeType, int _carSelected)
	{
		UpgradesPopupWindow.upgradeType = _upgradeType;
		UpgradesPopupWindow.carSelected = _carSelected;

		UpgradesPopupWindow.upgradeType = _upgradeType;

		string playerPrefsStr;
		// The window filled is the one WindowManager already holds, which need not be this
		// instance.
		UpgradesPopupWindow popupWindow = WindowManager.defaultManager.getWindowOfType<UpgradesPopupWindow>();

		if (_upgradeType == UpgradesPurchaseManager.UpgradeType.ENGINE)
		{
			playerPrefsStr = PlayerPrefsStrings.EngineUpgradeOnCar[UpgradesPopupWindow.carSelected];
			ShowUpgradeDetailsInWindow(popupWindow, "Engine", playerPrefsStr, popupWindow.upgradeCosts.engineCosts);
		}
		else if (_upgradeType == UpgradesPurchaseManager.UpgradeType.BOOST)
		{
			playerPrefsStr = PlayerPrefsStrings.BoostUpgradeOnCar[UpgradesPopupWindow.carSelected];
			ShowUpgradeDetailsInWindow(popupWindow, "Boost", playerPrefsStr, popupWindow.upgradeCosts.boostCosts);
		}
		else if (_upgradeType == UpgradesPurchaseManager.UpgradeType.BRAKES)
		{
			playerPrefsStr = PlayerPrefsStrings.BrakesUpgradeOnCar[UpgradesPopupWindow.carSelected];
			ShowUpgradeDetailsInWindow(popupWindow, "Brakes", playerPrefsStr, popupWindow.upgradeCosts.brakesCosts);
		}
		else if (_upgradeType == UpgradesPurchaseManager.UpgradeType.BODYKIT)
		{
			playerPrefsStr = PlayerPrefsStrings.BodyKitUpgradeOnCar[UpgradesPopupWindow.carSelected];
			ShowUpgradeDetailsInWindow(popupWindow, "Bodykit", playerPrefsStr, popupWindow.upgradeCosts.bodykitCosts);
		}
		else
		{
			Debug.LogError("Something's wrong");
		}
	}
	
	public static void DeclarePopupVariables()
	{
		print("carSelected = " + UpgradesPopupWindow.carSelected);
		UpgradesPopupWindow.DeclarePopupVariables(UpgradesPopupWindow.upgradeType, UpgradesPopupWindow.carSelected);
	}
	
	/// <summary>
	/// Loads the popup by name and fills it in the load callback. The callback reads the cost row
	/// and key from the static carSelected, not from _carSelected, so carSelected must be set
	/// first; the parameterless overload meets this by passing the stored values.
	/// </summary>
	public static void DeclarePopupVariables(UpgradesPurchaseManager.UpgradeType _upgradeType, int _carSelected)
	{
		Debug.LogError("_carSelected = " + _carSelected);
		string playerPrefsStr;
		WindowManager.defaultManager.LoadWindow<UpgradesPopupWindow>("UpgradesPopupWindow", (UpgradesPopupWindow window) =>
		{
			//Declare variables here...
			UpgradesPopupWindow.upgradeType = _upgradeType;
			
			if (_upgradeType == UpgradesPurchaseManager.UpgradeType.ENGINE)
			{
				playerPrefsStr = PlayerPrefsStrings.EngineUpgradeOnCar[UpgradesPopupWindow.carSelected];
				ShowUpgradeDetailsInWindow(window, "Engine", playerPrefsStr, window.upgradeCosts.engineCosts);
			}
			if (_upgradeType == UpgradesPurchaseManager.UpgradeType.BOOST)
			{
				playerPrefsStr = PlayerPrefsStrings.BoostUpgradeOnCar[UpgradesPopupWindow.carSelected];
				ShowUpgradeDetailsInWindow(window, "Boost", playerPrefsStr, window.upgradeCosts.boostCosts);
			}
			if (_upgradeType == UpgradesPurchaseManager.UpgradeType.BRAKES)
			{
				playerPrefsStr = PlayerPrefsStrings.BrakesUpgradeOnCar[UpgradesPopupWindow.carSelected];
				ShowUpgradeDetailsInWindow(window, "Brakes", playerPrefsStr, window.upgradeCosts.brakesCosts);
			}
			if (_upgradeType == UpgradesPurchaseManager.UpgradeType.BODYKIT)
			{
				playerPrefsStr = PlayerPrefsStrings.BodyKitUpgradeOnCar[UpgradesPopupWindow.carSelected];
				ShowUpgradeDetailsInWindow(window, "Bodykit", playerPrefsStr, window.upgradeCosts.bodykitCosts);
			}
			
		});
	}
	
	/// <summary>
	/// Saved levels below 4 can still be upgraded. In that case the price comes from row
	/// carSelected and column level, and the title names the next level. For example, a saved
	/// engine level of 2 gives priceArray[carSelected,2] and the title "Engine3". At level 4 or
	/// above, the title shows the current level and the upgrade button is hidden.
	/// </summary>
	private static void ShowUpgradeDetailsInWindow(UpgradesPopupWindow window, string titleText, string playerPrefsStr, int[,] priceArray)
	{
		string titleStr;
		// A key that was never saved reads as 0, so a car with no upgrades starts at level 0.
		int upgradeLevel = PlayerPrefs.GetInt(playerPrefsStr);

		if (upgradeLevel < 4)
		{
			Debug.LogWarning("Can upgrade still");
			priceForUpgrade = priceArray[UpgradesPopupWindow.carSelected,upgradeLevel];
			titleStr = titleText + (PlayerPrefs.GetInt(playerPrefsStr) + 1);
			
			window.upgradeBtn.SetActiveRecursively(true);
		}
		else
		{
			Debug.LogWarning("No more upgrades available");
			priceForUpgrade = 0;
			titleStr = titleText + PlayerPrefs.GetInt(playerPrefsStr);
			
			window.upgradeBtn.SetActiveRecursively(false);
		}
		
		window.titleText.text = titleStr.Wrap(30);
		window.priceText.text = (priceForUpgrade + " coins").Wrap(30);

		//Commit text, else words look glitchy
		window.titleText.Commit();
		window.priceText.Commit();
		
	}
	
	public override void OnClose()
	{
		base.OnClose();
	}
	
	/// <summary>
	/// Looks up the manager by the GameObject name CarSelectGuiManager on every call, so the
	/// current scene must contain an object of that name.
	/// </summary>
	public void OpenUpgradesButtonsOnCarSelectAfterClosingPopup()
	{
		carSelectGuiManager = GameObject.Find("CarSelectGuiManager").GetComponent<CarSelectGuiManager>();
		
		carSelectGuiManager.OpenUpgradesScreen();
	}
}
