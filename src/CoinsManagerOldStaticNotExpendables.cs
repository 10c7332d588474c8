/*
 * Static coin store kept in PlayerPrefs under the same Coins key that CoinsManager uses, so both
 * read one balance. Adding and subtracting both go through AdjustCoins, which skips a zero change,
 * writes and saves the new total, then raises CoinsChanged with it.
 */
using UnityEngine;

public static class CoinsManagerOldStaticNotExpendables 
{
	public delegate void _CoinsChanged( int newCoinsAmount, float delayBeforeCoinAnimation );
	public static event _CoinsChanged CoinsChanged;
	
	public static int playersTotalCoins
	{
		get
		{
			return PlayerPrefs.GetInt( PlayerPrefsStrings.Coins, 0 );//when ctrl gets playersTotalCoins variable value, will run this code
		}
		set
		{
			PlayerPrefs.SetInt( PlayerPrefsStrings.Coins, value );//when ctrl sets playersTotalCoins variable value, will run this code
			PlayerPrefs.Save();
		}
	}
	
	//===================================== Adding coins ================
	
	public static void AddCoins( int coinsToAdd )
	{
		AddCoins( coinsToAdd, 0 );
	}
	
	public static void AddCoins( int coinsToAdd, float delayBeforeCoinAnimation )
	{
		AdjustCoins( coinsToAdd, delayBeforeCoinAnimation );
	}
	
	//===================================== Removing coins ================
	
	public static void SubtractCoins( int coinsToRemove, float delayBeforeCoinAnimation )
	{
		AdjustCoins( -coinsToRemove, delayBeforeCoinAnimation );
	}
	
	//===================================== Adjusting coins ================
	
	private static void AdjustCoins( int coinDifference, float delayBeforeCoinAnimation )
	{
		if( coinDifference != 0 )
		{		
			Debug.Log( "Coins=" + playersTotalCoins + "  Difference=" + coinDifference + "  NewCoins=" + (playersTotalCoins + coinDifference ) );
			
			// The getter and setter each go to PlayerPrefs, so this line reads, adds, then writes
			// and saves.
			playersTotalCoins += coinDifference;
			
			if( CoinsChanged != null )
			{
				CoinsChanged( playersTotalCoins, delayBeforeCoinAnimation );
			}
		}
	}
	
	//================================
	
	public static bool RequestCoinSpend( int amountOfCoinsRequestingToSpend, float delayBeforeCoinAnimation )
	{
		// A spend succeeds only if the balance would not go below zero; with 40 coins, spending 40
		// succeeds and leaves 0, while spending 41 returns false.
		if( playersTotalCoins - amountOfCoinsRequestingToSpend >= 0 )
		{
			SubtractCoins( amountOfCoinsRequestingToSpend, delayBeforeCoinAnimation );
			return true;
		}
		else
		{
			return false;
		}
	}
	
}
