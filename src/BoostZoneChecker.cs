/*
 * Flag that BoostOnCar polls to wait until the car leaves a boost zone.
 */
using UnityEngine;

public class BoostZoneChecker : MonoBehaviour {
	
	public bool insideBoostZone;
}
