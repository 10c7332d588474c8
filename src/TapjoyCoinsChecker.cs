/*
 * Turns currency reported by the Tapjoy plugin into in-game expendables: while enabled it listens
 * for earned-currency events, and from Start it requests the point balance every ten seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TapjoyCoinsChecker : MonoBehaviour {
	
		
	void OnEnable()
	{
		TapjoyHandler.onCurrencyEarnedEvent+=CurrencyEarnedSoSpendIt;
		
	}
	void OnDisable()
	{
		TapjoyHandler.onCurrencyEarnedEvent-=CurrencyEarnedSoSpendIt;
		
	}
	
	void Start () {
		StartCoroutine("TimedCheckForCurrency");
		
	}
	
	/// <summary>
	/// Only the amount is used; the currency type is just logged.
	/// </summary>
	void CurrencyEarnedSoSpendIt(string currencyType, int amountToAward) {
		
		
		Debug.LogWarning("currencyType = " + currencyType + 
		"      amountToAward = " + amountToAward);
		
		      CoinsManager.instance.AddExpendables(amountToAward);
		
	}
	
	IEnumerator TimedCheckForCurrency()
    {
        while (true)
        {	  
			TapjoyPlugin.GetTapPoints();
            yield return new WaitForSeconds(10);
        }
    }
	
}
