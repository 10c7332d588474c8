/*
 * Fuel singleton built on ExpendablesManager. The total lives in PlayerPrefs under the Fuel key,
 * is capped at maxFuel on every write and then saved, and each change raises FuelChanged with the
 * stored total.
 */
using UnityEngine;

public class FuelManager : ExpendablesManager 
{
	
	#region singleton variables
	private static FuelManager _instance;
	
	public DefaultFloat maxFuel = new DefaultFloat{ name = "maxFuel", defaultedValue = 10f };
	#endregion
	
	#region events
	public static event _ExpendablesChanged FuelChanged;
	#endregion
	
	#region overide properties
	public override int playersTotal
	{
		get
		{
			return PlayerPrefs.GetInt( PlayerPrefsStrings.Fuel, 0 );
		}
		set 
		{
			Debug.LogWarning("@@@ - Attempting to set fuel = " + value );
			// Values above maxFuel are clamped: if maxFuel is 10, adding 5 to 8 gives 13 and
			// stores 10. FuelChanged then reports 10, because DispatchEvent rereads the stored
			// total.
			if( value > maxFuel )
			{
				Debug.LogWarning("Already max fuel so setting fuel to = maxfuel (" + maxFuel + ")" );
				PlayerPrefs.SetInt( PlayerPrefsStrings.Fuel, (int)maxFuel );
			}
			else
			{
				Debug.LogWarning("Not yet at max fuel so setting fuel to = value (" + value + ")"  );
				PlayerPrefs.SetInt( PlayerPrefsStrings.Fuel, value ); 
			}
			PlayerPrefs.Save();
		}
	}
	#endregion
	
	#region singleton constructor
	public static FuelManager instance
	{
		get
		{
			if( _instance == null )
			{
				_instance = new FuelManager();
			}
			return _instance;
		}
	}
	#region private constructor
	private FuelManager(){}
	#endregion
	#endregion
	
	protected override void DispatchEvent( float delayBeforeAnimation )
	{
		base.DispatchEvent( delayBeforeAnimation );
		
		if( FuelChanged != null )
		{
			FuelChanged( playersTotal, delayBeforeAnimation );
		}
		
	}
}
