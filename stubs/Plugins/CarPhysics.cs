// Stand-in for the car physics package (third-party Unity asset): CarController, Drivetrain and PhysicMaterials as plain
// holders of the values the game sets; the controller reads its driver's input each physics step.
using UnityEngine;

public abstract class CarController : MonoBehaviour
{
	public Drivetrain drivetrain;

	// The driver's input of the last physics step.
	public float throttle, brake, steering, handbrake, clutch;
	public int targetGear;

	protected abstract void GetInput(out float throttleInput, out float brakeInput, out float steerInput, out float handbrakeInput, out float clutchInput, out int targetGear);

	protected virtual void FixedUpdate()
	{
		if (drivetrain == null) drivetrain = GetComponent<Drivetrain>();
		GetInput(out throttle, out brake, out steering, out handbrake, out clutch, out targetGear);
		if (drivetrain != null) drivetrain.gear = targetGear;
	}
}

public class Drivetrain : MonoBehaviour
{
	public enum Transmissions { RWD, FWD, AWD }

	public Transmissions transmission;
	public int gear;
	public float powerMultiplier = 1f;
	public float minRPM;
	public float maxRPM;
	public float maxPowerRPM;
	public bool setAutomatic;
	public float shiftSpeed;

	// Applies the chosen transmission to the driven wheels; the stand-in has no wheels, the value is what it keeps.
	public void SetTransmission()
	{
	}
}

public class PhysicMaterials : MonoBehaviour
{
	public float roadGrip, roadRollingFriction, roadDynamicFriction, roadStaticFriction;
	public float offRoadGrip, offRoadRollingFriction, offRoadDynamicFriction, offRoadStaticFriction;
	public float snowAndIceGrip, snowAndIceRollingFriction, snowAndIceDynamicFriction, snowAndIceStaticFriction;
}
