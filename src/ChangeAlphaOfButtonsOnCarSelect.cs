/*
 * Puts each of nine car buttons into the ACTIVE visual state when that car's unlock flag in
 * PlayerPrefs is 1, matching btn1 to UnlockedCar[0] through btn9 to UnlockedCar[8]. It only ever
 * switches buttons on. A button for a car that is not unlocked keeps whatever state it already
 * had, so repeated calls never dim a button.
 */
using UnityEngine;

public class ChangeAlphaOfButtonsOnCarSelect : MonoBehaviour
{
	public ChangeAlphaOfGeekSprites btn1;
	public ChangeAlphaOfGeekSprites btn2;
	public ChangeAlphaOfGeekSprites btn3;
	public ChangeAlphaOfGeekSprites btn4;
	public ChangeAlphaOfGeekSprites btn5;
	public ChangeAlphaOfGeekSprites btn6;
	public ChangeAlphaOfGeekSprites btn7;
	public ChangeAlphaOfGeekSprites btn8;
	public ChangeAlphaOfGeekSprites btn9;
	
	public void EnableBoughtCarButtons()
	{
		// A missing key reads as 0, so a car with no saved flag counts as not unlocked.
		if(PlayerPrefs.GetInt(PlayerPrefsStrings.UnlockedCar[0], 0) == 1)
		{
			btn1.ChangeVisualState(ChangeAlphaOfGeekSprites.State.ACTIVE);
		}
		
		if(PlayerPrefs.GetInt(PlayerPrefsStrings.UnlockedCar[1], 0) == 1)
		{
			btn2.ChangeVisualState(ChangeAlphaOfGeekSprites.State.ACTIVE);
		}
		
		if(PlayerPrefs.GetInt(PlayerPrefsStrings.UnlockedCar[2], 0) == 1)
		{
			btn3.ChangeVisualState(ChangeAlphaOfGeekSprites.State.ACTIVE);
		}
		
		if(PlayerPrefs.GetInt(PlayerPrefsStrings.UnlockedCar[3], 0) == 1)
		{
			btn4.ChangeVisualState(ChangeAlphaOfGeekSprites.State.ACTIVE);
		}
		
		if(PlayerPrefs.GetInt(PlayerPrefsStrings.UnlockedCar[4], 0) == 1)
		{
			btn5.ChangeVisualState(ChangeAlphaOfGeekSprites.State.ACTIVE);
		}
		
		if(PlayerPrefs.GetInt(PlayerPrefsStrings.UnlockedCar[5], 0) == 1)
		{
			btn6.ChangeVisualState(ChangeAlphaOfGeekSprites.State.ACTIVE);
		}
		
		if(PlayerPrefs.GetInt(PlayerPrefsStrings.UnlockedCar[6], 0) == 1)
		{
			btn7.ChangeVisualState(ChangeAlphaOfGeekSprites.State.ACTIVE);
		}
		
		if(PlayerPrefs.GetInt(PlayerPrefsStrings.UnlockedCar[7], 0) == 1)
		{
			btn8.ChangeVisualState(ChangeAlphaOfGeekSprites.State.ACTIVE);
		}
		
		if(PlayerPrefs.GetInt(PlayerPrefsStrings.UnlockedCar[8], 0) == 1)
		{
			// The last index read is 8, so UnlockedCar needs at least nine entries.
			btn9.ChangeVisualState(ChangeAlphaOfGeekSprites.State.ACTIVE);
		}
	}
}
