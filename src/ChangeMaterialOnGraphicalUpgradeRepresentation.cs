/*
 * Shows a stat's upgrade level as four squares and makes the next step flash. UpdateMaterials sets
 * each square to bought or needed by comparing it with the level and stops stale flashing when the
 * level changed. It records the level, then starts FlashRenderers coroutines on the two red bar
 * sprites and on the square for the next level if this representation is the generic one
 * (thisUpgradeInt 0) or matches CarSelectGuiManager.currentUpgradeSelectedStatic. ResetSprites
 * stops those coroutines and makes the four flashing squares transparent. Several representations
 * can share the three FlashRenderers, which are found by object name when not assigned.
 */
using UnityEngine;

public class ChangeMaterialOnGraphicalUpgradeRepresentation : MonoBehaviour
{
	/// <summary>
	/// resetBar decides whether ResetSprites stops the two bar flashers; the square flasher is
	/// stopped whenever ResetSprites is asked to reset.
	/// </summary>
	public bool resetBar;
	public bool resetSquare;
	
	public bool upgradePanelSquares;
	public int thisUpgradeInt;
	
	// these are for the GraphicalUpgradeRepresentationOnSideBar
	public GeekSprite upgradeGs1;
	public GeekSprite upgradeGs2;
	public GeekSprite upgradeGs3;
	public GeekSprite upgradeGs4;
	public GeekSprite flashingGs1;
	public GeekSprite flashingGs2;
	public GeekSprite flashingGs3;
	public GeekSprite flashingGs4;
	
	// for the flash stat bars
	public GeekSprite redUpgradeBarToFlashBar;
	public GeekSprite redUpgradeBarToFlashRight;
	
	public FlashRenderers flashRenderers_MainBar;
	public FlashRenderers flashRenderers_RightBar;
	public FlashRenderers flashRenderers_Square;
	
	private GeekSpriteReference upgradeBought;
	private GeekSpriteReference upgradeNeeded;
	
	public bool testScript;
	
	/// <summary>
	/// Level seen on the previous UpdateMaterials call; it starts at 0, so a first call at level 0
	/// does not stop the square flashing.
	/// </summary>
	private int savedUpgradeNumber = 0;
	
	void Start()
	{
		upgradeBought = new GeekSpriteReference("UpgradesWindowSprites", "UpgradeBought");
		upgradeNeeded = new GeekSpriteReference("UpgradesWindowSprites", "UpgradeNeeded");
	}
	
	public void UpdateMaterials(int upgradeNumber, bool resetSpritesFirst)
	{
		GeekSpriteReference boughtSprite = new GeekSpriteReference("UpgradesWindowSprites", "UpgradeBought");
		GeekSpriteReference neededSprite = new GeekSpriteReference("UpgradesWindowSprites", "UpgradeNeeded");
		
		// For example, level 2 marks squares 1 and 2 as bought and squares 3 and 4 as needed.
		if(upgradeNumber >= 1)
		{
			upgradeGs1.SwapSprite(boughtSprite);
		}else
		{
			upgradeGs1.SwapSprite(neededSprite);
		}
		
		if(upgradeNumber >= 2)
		{
			upgradeGs2.SwapSprite(boughtSprite);
		}else
		{
			upgradeGs2.SwapSprite(neededSprite);
		}
		
		if(upgradeNumber >= 3)
		{
			upgradeGs3.SwapSprite(boughtSprite);
		}else
		{
			upgradeGs3.SwapSprite(neededSprite);
		}
		
		if(upgradeNumber >= 4)
		{
			upgradeGs4.SwapSprite(boughtSprite);
		}else
		{
			upgradeGs4.SwapSprite(neededSprite);
		}
		
		
		// Square flashing is stopped only when the level differs from the last call, while the bar
		// flashers are stopped on every call when resetBar is set.
		ResetSprites(upgradeNumber != savedUpgradeNumber);
		
		savedUpgradeNumber = upgradeNumber;
		
		if(thisUpgradeInt == 0 || CarSelectGuiManager.currentUpgradeSelectedStatic == thisUpgradeInt)
		{
			GeekSprite[] sprites = new GeekSprite[3];
			sprites[0] = redUpgradeBarToFlashBar;
			sprites[1] = redUpgradeBarToFlashRight;
			
			// The flashing square is the one for level+1. At level 4 sprites[2] stays null, which
			// the upgradeNumber <= 3 check below relies on.
			if(upgradeNumber == 0)
			{
				sprites[2] = flashingGs1;
			}
			if(upgradeNumber == 1)
			{
				sprites[2] = flashingGs2;
			}
			if(upgradeNumber == 2)
			{
				sprites[2] = flashingGs3;
			}
			if(upgradeNumber == 3)
			{
				sprites[2] = flashingGs4;
			}
			
			// GameObject.Find matches exact object names, and a missing object makes the
			// GetComponent call throw.
			if(flashRenderers_MainBar == null)
			{
				flashRenderers_MainBar = GameObject.Find("flashRenderers_MainBar").GetComponent<FlashRenderers>();
			}
			if(flashRenderers_RightBar == null)
			{
				flashRenderers_RightBar = GameObject.Find("flashRenderers_RightBar").GetComponent<FlashRenderers>();
			}
			if(flashRenderers_Square == null)
			{
				flashRenderers_Square = GameObject.Find("flashRenderers_Square").GetComponent<FlashRenderers>();
			}
			
			// The coroutine runs on the FlashRenderers object, so StopAllCoroutines on that object
			// in ResetSprites is what halts it.
			flashRenderers_MainBar.StartCoroutine("UpdateColourOfSprite", sprites[0]);
			flashRenderers_RightBar.StartCoroutine("UpdateColourOfSprite", sprites[1]);
			if(upgradeNumber <= 3 && upgradePanelSquares)
			{
				flashRenderers_Square.StartCoroutine("UpdateColourOfSprite", sprites[2]);
			}
		}
	}
	
	public void ResetSprites(bool resetFlashingSprites)
	{
		if(flashRenderers_MainBar != null && resetBar)
		{
			flashRenderers_MainBar.StopAllCoroutines();
		}
		
		if(flashRenderers_RightBar != null && resetBar)
		{
			flashRenderers_RightBar.StopAllCoroutines();
		}
		
		if(flashRenderers_Square == null)
		{
			flashRenderers_Square = GameObject.Find("flashRenderers_Square").GetComponent<FlashRenderers>();
		}
		if(resetFlashingSprites)
		{
			flashRenderers_Square.StopAllCoroutines();
		}
		
		// Each GeekSprite has four corner colours; setting all four to transparent white and
		// calling UpdateColors hides every flashing square. This requires all four flashingGs
		// fields to be assigned.
		for(int i = 0; i < 4; i++)
		{
			flashingGs1.config.colors[i] = new Color(1, 1, 1, 0);
		}
		for(int i = 0; i < 4; i++)
		{
			flashingGs2.config.colors[i] = new Color(1, 1, 1, 0);
		}
		for(int i = 0; i < 4; i++)
		{
			flashingGs3.config.colors[i] = new Color(1, 1, 1, 0);
		}
		for(int i = 0; i < 4; i++)
		{
			flashingGs4.config.colors[i] = new Color(1, 1, 1, 0);
		}
		
		flashingGs1.UpdateColors();
		flashingGs2.UpdateColors();
		flashingGs3.UpdateColors();
		flashingGs4.UpdateColors();
	}
}
