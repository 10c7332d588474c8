/*
 * Fills the upgrade side panel for one stat on one car with a title and level, a short
 * description, the next level's price and which buy or maxed objects are visible.
 * SetUpgradeTypeAndCarSelected stores the choice in static fields and picks the saved level key
 * and the cost table for that type. ShowUpgradeDetails then reads the level from PlayerPrefs and
 * lays out the text. Because the fields are static, other code can read the chosen upgrade and its
 * price.
 */
using UnityEngine;

public class CarSelectUpgradePanel : MonoBehaviour 
{
	public tk2dTextMesh titleText;
	public tk2dTextMesh descText;
	public tk2dTextMesh priceText;
	public Transform priceTextLongChars;
	public Transform priceTextShortChars;
	
	
	
	/// <summary>
	/// Holds the next level's price from the last panel shown; it is not rewritten when the stat is
	/// already at level 4.
	/// </summary>
	public static int priceForUpgrade;
	
	public static UpgradesPurchaseManager.UpgradeType upgradeType;
	
	public static int carSelected; // should be currentCarSelectedInt in carselectbuttonhandler
	
	public GameObject upgradeBtn;
	public GameObject cannotUpgradeGo;
	public GameObject canUpgradeGo;
	public GameObject canUpgradeGoB;
	
	public UpgradeCosts upgradeCosts;
	
	public CarSelectGuiManager carSelectGuiManager;
	
	/// <summary>
	/// _carSelected must be a valid index into the PlayerPrefsStrings arrays and into the first
	/// dimension of each cost table.
	/// </summary>
	public void SetUpgradeTypeAndCarSelected (UpgradesPurchaseManager.UpgradeType _upgradeType, int _carSelected)
	{	
		upgradeType = _upgradeType;
		carSelected = _carSelected;
		
		upgradeType = _upgradeType;
		string playerPrefsStr;
		if(_upgradeType == UpgradesPurchaseManager.UpgradeType.ENGINE)
		{
			playerPrefsStr = PlayerPrefsStrings.EngineUpgradeOnCar[carSelected];
			ShowUpgradeDetails("ENGINE ", "MAJOR SPEED\nINCREASE", playerPrefsStr, upgradeCosts.engineCosts, false);
		}
		else if(_upgradeType == UpgradesPurchaseManager.UpgradeType.BOOST)
		{
			playerPrefsStr = PlayerPrefsStrings.BoostUpgradeOnCar[carSelected];
			ShowUpgradeDetails("BOOST ", "INCREASES\nBOOST TIME", playerPrefsStr, upgradeCosts.boostCosts, false);
		}
		else if(_upgradeType == UpgradesPurchaseManager.UpgradeType.BRAKES)
		{
			playerPrefsStr = PlayerPrefsStrings.BrakesUpgradeOnCar[carSelected];
			ShowUpgradeDetails("AIR BRAKES ", "STRONGER AIR\nBRAKES", playerPrefsStr, upgradeCosts.brakesCosts, true);
		}
		else if(_upgradeType == UpgradesPurchaseManager.UpgradeType.BODYKIT)
		{
			playerPrefsStr = PlayerPrefsStrings.BodyKitUpgradeOnCar[carSelected];
			ShowUpgradeDetails("BODY ", "MINOR SPEED\nINCREASE", playerPrefsStr, upgradeCosts.bodykitCosts, false);
		}
		else
		{
			// An unknown type only logs an error and leaves the panel texts unchanged.
			Debug.LogError("Something's wrong");
		}
	}
	
	private void ShowUpgradeDetails(string textForTitle, string textForDesc, string playerPrefsStr, int[,] priceArray, bool smallerText)
	{
		string titleTextStr;
		// A level below 4 means another upgrade can be bought, and a missing key reads as level 0.
		if(PlayerPrefs.GetInt(playerPrefsStr) < 4)
		{
			// Cost tables are indexed [car, current level], so car 1 at level 2 pays
			// priceArray[1,2] for level 3, and the title shows the level being bought, for example
			// "ENGINE 3".
			priceForUpgrade = priceArray[carSelected, PlayerPrefs.GetInt(playerPrefsStr)];
			titleTextStr = textForTitle + (PlayerPrefs.GetInt(playerPrefsStr) + 1);
			
			
			priceText.text = (priceForUpgrade + string.Empty).Wrap(30);

			priceText.Commit();
			
			// Prices longer than four characters, such as 10000, move to the anchor for long
			// prices.
			if(priceText.text.Length > 4)
			{
				priceText.transform.position = priceTextLongChars.position;
			}else
			{
				priceText.transform.position = priceTextShortChars.position;
			}
			
			SetUpgradesPanelActive(true);
		}else
		{
			// At the top level the title shows the level already owned, for example "BODY 4", and
			// the buy objects are hidden.
			titleTextStr = textForTitle + PlayerPrefs.GetInt(playerPrefsStr);
			SetUpgradesPanelActive(false);
		}
		
		// The air brakes title is longer than the others, so it is drawn at 0.11 instead of 0.14.
		if(smallerText)
		{
			titleText.scale = new Vector3(0.11f, 0.11f, 0.11f);
		}else
		{
			titleText.scale = new Vector3(0.14f, 0.14f, 0.14f);
		}
		
		titleText.text = titleTextStr.Wrap(30);
		titleText.Commit();
		
		descText.text = textForDesc;
		 
		descText.Commit();
	}
	
	/// <summary>
	/// The buy button and both can-upgrade objects always share one state, and the cannot-upgrade
	/// object always takes the opposite one.
	/// </summary>
	private void SetUpgradesPanelActive(bool setActive)
	{
		upgradeBtn.SetActiveRecursively(setActive);
		canUpgradeGo.SetActiveRecursively(setActive);
		canUpgradeGoB.SetActiveRecursively(setActive);
		cannotUpgradeGo.SetActiveRecursively(!setActive);
	}
}
