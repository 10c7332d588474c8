/*
 * Refills fuel from wall-clock time. When the app loses focus, pauses or quits, it stores the
 * current time in PlayerPrefs. When a new session starts or focus returns, it turns the gap since
 * that stored time into fuel units and keeps the leftover seconds in remainderOfSeconds. While the
 * game runs, Update compares the time since the last refill, plus that leftover, with
 * secondsRequiredForSingleFuelAddition and grants fuel through FuelManager. Each grant stamps a
 * second PlayerPrefs time. Times are saved as DateTime.ToBinary values written as strings, so
 * every reader must parse them and use FromBinary.
 */
using UnityEngine;
using System;

public class TimeAndDateFuelManager : MonoBehaviour {
	/// <summary>
	/// Set in the inspector to grant fuel on the next Update even if the interval has not passed,
	/// but only while fuel is below the maximum; Update clears it once it has been used.
	/// </summary>
	public bool forceAddFuelBool;
	/// <summary>
	/// Seconds left over after the last whole-unit division, added into the next Update check.
	/// </summary>
	public int remainderOfSeconds;
	public long lastTimeAppWasClosed_Long;
	public DateTime lastTimeAppWasClosed_DateTime;
	DateTime currentDateTime;
	DateTime oldDateTime;
	/// <summary>
	/// Seconds that earn one unit of fuel; it is used as a divisor, so it must not be zero.
	/// </summary>
	public int secondsRequiredForSingleFuelAddition = 10;
	
	void OnEnable () {
		SessionHandler.onNewSession += OnNewSessionAction;
	}
	
	void OnDisable () {
		SessionHandler.onNewSession -= OnNewSessionAction;
	}

	void OnApplicationQuit () {
		SaveDateTime ();
	}
	void OnApplicationPause () {
		SaveDateTime ();
	}
	/// <summary>
	/// Regaining focus counts as a new session for refills and losing focus saves the time, so the
	/// two branches bracket each absence.
	/// </summary>
	void OnApplicationFocus (bool focused) {
		if(focused){
			OnNewSessionAction();
		}
		else{
			SaveDateTime ();
		}
	}

	void SaveDateTime () {
		PlayerPrefs.SetString (PlayerPrefsStrings.LastTimeAppWasClosed, DateTime.Now.ToBinary().ToString());
		Debug.LogWarning ("@@@ - Saving this date to prefs: "+DateTime.Now);
	}
	
	/// <summary>
	/// Reads the saved close time, or uses now when none is saved, so a first run gets zero fuel.
	/// It then divides the whole elapsed span in seconds: with 25 and a 10-second interval, 2
	/// fuel are added and 5 seconds go into remainderOfSeconds. The refill time is stamped too, so
	/// Update does not count the time away again.
	/// </summary>
	void OnNewSessionAction () {
		Debug.LogWarning ("@@@ - OnNewSession");
		currentDateTime = DateTime.Now;
		if (PlayerPrefs.GetString(PlayerPrefsStrings.LastTimeAppWasClosed, "0") == "0") {
			lastTimeAppWasClosed_Long = currentDateTime.ToBinary();
		}
		else{
			lastTimeAppWasClosed_Long = Convert.ToInt64 (PlayerPrefs.GetString(PlayerPrefsStrings.LastTimeAppWasClosed));
		}
		lastTimeAppWasClosed_DateTime = DateTime.FromBinary (lastTimeAppWasClosed_Long);
		Debug.LogWarning ("@@@ - lastTimeAppWasClosed_DateTime: " + lastTimeAppWasClosed_DateTime);
		TimeSpan difference = currentDateTime.Subtract (lastTimeAppWasClosed_DateTime);
		Debug.LogWarning ("@@@ - currentDateTime = " + currentDateTime +
			"      lastTimeAppWasClosed_DateTime = " + lastTimeAppWasClosed_DateTime +
			"      Difference in date times: " +difference
		);
		AddFuel ((int)difference.TotalSeconds / secondsRequiredForSingleFuelAddition);
		remainderOfSeconds = (int)difference.TotalSeconds % secondsRequiredForSingleFuelAddition;
		PlayerPrefs.SetString (PlayerPrefsStrings.LastTimeFuelWasAdded, currentDateTime.ToBinary().ToString());
	}
	
	/// <summary>
	/// Skips FuelManager when the count is zero, so no empty addition is made.
	/// </summary>
	void AddFuel (int fuelToAdd) {
		if(fuelToAdd != 0) {
			FuelManager.instance.AddExpendables (fuelToAdd);
		}
		else {
			Debug.LogWarning ("not been gone long enough to add fuel");	
		}
	}
	
	/// <summary>
	/// Runs every frame but refills only below maxFuel; at maxFuel it keeps LastTimeFuelWasAdded at
	/// now, so time spent full earns nothing. A missing LastTimeFuelWasAdded is stored as now, so the
	/// first refill comes one interval later.
	/// </summary>
	void Update () {
		long longTimeLastFuelAdded = 0;
		DateTime timeLastFuelAdded = new DateTime (100000);
		if(FuelManager.instance.playersTotal < FuelManager.instance.maxFuel) {
			if(!PlayerPrefs.HasKey(PlayerPrefsStrings.LastTimeFuelWasAdded)) {
				PlayerPrefs.SetString (PlayerPrefsStrings.LastTimeFuelWasAdded, DateTime.Now.ToBinary().ToString());
			}
			longTimeLastFuelAdded = Convert.ToInt64 (PlayerPrefs.GetString(PlayerPrefsStrings.LastTimeFuelWasAdded, DateTime.Now.ToBinary().ToString()));
			timeLastFuelAdded = DateTime.FromBinary (longTimeLastFuelAdded);
			print ("a: "+((int)DateTime.Now.Subtract(timeLastFuelAdded).TotalSeconds + remainderOfSeconds) + " >=? b: "+secondsRequiredForSingleFuelAddition);
			if((int)DateTime.Now.Subtract(timeLastFuelAdded).TotalSeconds + remainderOfSeconds >= secondsRequiredForSingleFuelAddition || forceAddFuelBool) {
				forceAddFuelBool = false;
				Debug.LogError("Adding Fuel now");
				AddFuel ((int)DateTime.Now.Subtract(timeLastFuelAdded).TotalSeconds / secondsRequiredForSingleFuelAddition);
				remainderOfSeconds = (int)DateTime.Now.Subtract(timeLastFuelAdded).TotalSeconds % secondsRequiredForSingleFuelAddition;
				Debug.LogWarning ("@@@ - Before - PlayerPrefsStrings.LastTimeFuelWasAdded = " + PlayerPrefsStrings.LastTimeFuelWasAdded);
				// Stamping the time here restarts the interval, so the next refill is measured
				// from this moment.
				PlayerPrefs.SetString (PlayerPrefsStrings.LastTimeFuelWasAdded, DateTime.Now.ToBinary().ToString());
				Debug.LogWarning ("@@@ - After - PlayerPrefsStrings.LastTimeFuelWasAdded = " + PlayerPrefsStrings.LastTimeFuelWasAdded);
			}
		}
		else {
			PlayerPrefs.SetString (PlayerPrefsStrings.LastTimeFuelWasAdded, DateTime.Now.ToBinary().ToString());
		}
		Debug.Log ("fuel="+FuelManager.instance.playersTotal+" maxFuel="+FuelManager.instance.maxFuel+
			" DateTime.Now="+DateTime.Now+" -timeLastFuelAdded="+timeLastFuelAdded+" +remainder="+remainderOfSeconds+" === ("+((int)DateTime.Now.Subtract(timeLastFuelAdded).TotalSeconds + remainderOfSeconds)+
			") >=? secondsRequired=("+secondsRequiredForSingleFuelAddition+")");
	}
}
