/*
 * Coin balance singleton built on ExpendablesManager. The total lives in PlayerPrefs under the
 * Coins key and is saved on every write. Each add or spend that changes it raises CoinsChanged
 * with the stored total and the animation delay.
 */
using UnityEngine;

public class CoinsManager : ExpendablesManager 
{
	
	private static CoinsManager _instance;
	
	#region events
	public static event _ExpendablesChanged CoinsChanged;
	#endregion
	
	#region overide properties
	public override int playersTotal
	{
		get { return PlayerPrefs.GetInt( PlayerPrefsStrings.Coins, 0 ); }
		set 
		{ 
			PlayerPrefs.SetInt( PlayerPrefsStrings.Coins, value ); 
			PlayerPrefs.Save();
		}
	}
	#endregion
	
	public static CoinsManager instance
	{
		get 
		{
			if( _instance == null )
			{
				// Created with new rather than found in a scene, since the base type is not a
				// component.
				_instance = new CoinsManager();
			}
			return _instance;
		}
	}
	#region private constructor
	private CoinsManager(){}
	#endregion
	
	protected override void DispatchEvent( float delayBeforeAnimation )
	{
		base.DispatchEvent( delayBeforeAnimation );
		
		if( CoinsChanged != null )
		{
			CoinsChanged( playersTotal, delayBeforeAnimation );
		}
		
	}
	
}
