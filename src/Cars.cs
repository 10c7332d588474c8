/*
 * Holds one selected value out of nine car identifiers.
 */
using UnityEngine;

public class Cars 
{
	
	public enum Car
	{
		CAR1,
		CAR2,
		CAR3,
		CAR4,
		CAR5,
		CAR6,
		CAR7,
		CAR8,
		CAR9
	};
	
	public Car car;
	
}
