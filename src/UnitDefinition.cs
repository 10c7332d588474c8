/*
 * One car's starting values (StartingCarValues holds the nine). transmissionRFA: 0 rear, 1 front,
 * 2 all-wheel drive; startingAirBrakeStrength 0 means the car has no air brakes.
 */
using UnityEngine;
using System;

[Serializable]
public class UnitDefinition : ManagedDefinition<UnitDefinition.UnitType> {

	public enum UnitType {
		CAR1, CAR2, CAR3, CAR4, CAR5, CAR6, CAR7, CAR8, CAR9
	}

	public float cost;
	public GameObject carPrefab;
	public string nameOfCar;
	public int numberOfCar;
	public float topSpeed;
	public float startingPowerMultiplier;
	public int transmissionRFA;
	public float startingAirBrakeStrength;
	public float startingBoostLength;
	public float startingBoostPower;
	public float engineBodyKitGuiBarDifference;
}
