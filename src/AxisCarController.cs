/*
 * Drives a CarController from Unity input axes. It adds a held throttle that becomes 1 when the
 * Timer's raceStarted event fires.
 */
using UnityEngine;

public class AxisCarController : CarController
{
	public float throttleDown;
	public float brakeInputDown;
	
	public bool opponentSoNoThrottle;
	
	void OnEnable()
	{
	// Timer.instance must already exist when this component is enabled.
	Timer.instance.raceStarted += RaceStarted;
	}
	
	void OnDisable()
	{
	Timer.instance.raceStarted -= RaceStarted;
	}
	
	void RaceStarted()
	{ 
	throttleDown = 1;
	}
	// Get input from arrow keys
	protected override void GetInput( out float throttleInput, out float brakeInput, out float steerInput, out float handbrakeInput, out float clutchInput, out int targetGear ){
		steerInput = Input.GetAxisRaw("Horizontal");
		// After the start, throttle is 1 plus the axis, so it ranges from 0 to 2.
		throttleInput = throttleDown + Input.GetAxisRaw("Throttle");
		brakeInput = brakeInputDown + Input.GetAxisRaw("Brake");
		handbrakeInput = Input.GetAxisRaw("Handbrake");
		clutchInput = Input.GetAxisRaw("Clutch");
		targetGear = drivetrain.gear;
	}
}
