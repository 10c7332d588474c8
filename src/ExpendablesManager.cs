/*
 * Shared add and spend logic for a player's countable resource. Adding and spending both go
 * through AdjustExpendables, which changes playersTotal; a nonzero change then leads to
 * DispatchEvent. Subclasses override playersTotal to store the value and DispatchEvent to raise
 * their own event.
 */
using UnityEngine;

public class ExpendablesManager 
{
	public delegate void _ExpendablesChanged( int newExpendableAmount, float delayBeforeAnimation );
	
	#region virtual properties and methods
	private int _playersTotal;
	public virtual int playersTotal
	{
		// default set and get so as can override...
		get { return _playersTotal; }
		set { _playersTotal = value; }
	}
	
	public void AddExpendables( int expendablesToAdd )
	{
		AddExpendables( expendablesToAdd, 0 );
	}
	
	public void AddExpendables( int expendablesToAdd, float delayBeforeAnimation )
	{
		float result = AdjustExpendables( expendablesToAdd, delayBeforeAnimation );
		if( result != -1 )
		{
			DispatchEvent( delayBeforeAnimation );
		}
		else
		{
			Debug.LogWarning( "Attempting to add 0 expendables!?" );
		}
	}
	
	private void SubtractExpendables( int expendablesToRemove, float delayBeforeAnimation )
	{
		float result = AdjustExpendables( -expendablesToRemove, delayBeforeAnimation );
		if( result != -1 )
		{
			DispatchEvent( delayBeforeAnimation );
		}
		else
		{
			Debug.LogWarning( "Attempting to subtract 0 expendables!?" );
		}
		
	}
	
	/// <summary>
	/// Returns the delay for a nonzero change and -1 for a zero change, which callers read as
	/// nothing changed and only log a warning.
	/// </summary>
	private float AdjustExpendables( int expendableDifference, float delayBeforeAnimation )
	{
		if( expendableDifference != 0 )
		{		
			Debug.Log( "Expendables=" + playersTotal + "  Difference=" + expendableDifference + "  NewExpendables(unless@max)=" + (playersTotal + expendableDifference ) );
			
			playersTotal += expendableDifference;

			return delayBeforeAnimation;
		}
		
		return -1f;
	}
	
	public bool RequestExpendableSpend( int amountOfExpendablesRequestingToSpend )
	{
		return RequestExpendableSpend( amountOfExpendablesRequestingToSpend, 0 );
	}
	
	/// <summary>
	/// Spends only when the total would stay at or above zero: with 50, spending 30 leaves 20 and
	/// returns true, while spending 60 returns false and changes nothing. Spending 0 returns true
	/// but fires no event.
	/// </summary>
	public bool RequestExpendableSpend( int amountOfExpendablesRequestingToSpend, float delayBeforeAnimation )
	{
		if( playersTotal - amountOfExpendablesRequestingToSpend >= 0 )
		{
			SubtractExpendables( amountOfExpendablesRequestingToSpend, delayBeforeAnimation );
			return true;
		}
		else
		{
			return false;
		}
	}
	
	protected virtual void DispatchEvent( float delayBeforeAnimation ){}
	#endregion

	public ExpendablesManager(){}
	
}
