/*
 * Forwards air-brake and rocket-boost button states to the car's scripts. Input is dropped while
 * the reference is missing, its scripts are not yet declared, or the target script is null.
 */
using UnityEngine;

public class InputReceiver : MonoBehaviour 
{
	
	public CarScriptReferences carScriptReferences;
	
	public void AirBrakesInputReceived( bool requestingToUseAirBrakes )
	{
		if( carScriptReferences != null )
		{
			if( carScriptReferences.scriptsDeclared )
			{
				if( carScriptReferences.airBrake != null )
				{
					carScriptReferences.airBrake.BrakeInputReceived( requestingToUseAirBrakes );
				}
			}
		}
	}
	
	public void RocketBoostInputReceived( bool requestingToBoost )
	{
		if( carScriptReferences != null )
		{
			if( carScriptReferences.scriptsDeclared )
			{
				if( carScriptReferences.rocketBoost != null )
				{
					carScriptReferences.rocketBoost.BoostInputReceived( requestingToBoost );
				}
			}
		}
	}
	
}
