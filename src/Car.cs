/*
 * The game's car controller on the car prefab. Timer sets throttleToAccessFromOtherScripts to 1 at
 * the start and back to 0 at the end; while it is up the car drives its rigidbody forward up to its
 * top speed (the upgraded speed CarSettings stores in PlayerPrefs, shown on the HUD as mph * 1.3).
 * The car drives and steers only while its wheels touch the ground: canDrive and canSteer follow
 * the collisions the physics reports, so AirTimeCalculator counts the time both are false as
 * airtime. CarFailed (after a DeathTrigger) stops the driving for good.
 */
using UnityEngine;

public class Car : MonoBehaviour {

	public float throttleToAccessFromOtherScripts;
	public float mphOfCar;
	public bool canSteer;
	public bool canDrive;

	/// <summary>
	/// Metres per second gained each second at full throttle.
	/// </summary>
	public float acceleration = 12f;
	public float topSpeedMph = 60f;

	private int groundContacts;
	private bool failed;
	private const float mphPerMetrePerSecond = 2.23694f;

	void Start()
	{
		float displayedTopSpeed = PlayerPrefs.GetFloat(PlayerPrefsStrings.topSpeedOfCarAfterBeingMultipliedUp, 0f);
		if (displayedTopSpeed > 0f) {
			topSpeedMph = displayedTopSpeed / 1.3f;
		}
	}

	void FixedUpdate()
	{
		if (rigidbody == null) {
			return;
		}
		mphOfCar = rigidbody.velocity.magnitude * mphPerMetrePerSecond;
		if (!failed && canDrive && throttleToAccessFromOtherScripts > 0f && mphOfCar < topSpeedMph) {
			rigidbody.AddForce(transform.forward * acceleration * throttleToAccessFromOtherScripts, ForceMode.Acceleration);
		}
	}

	void OnCollisionEnter(Collision collision)
	{
		groundContacts++;
		canDrive = canSteer = true;
	}

	void OnCollisionExit(Collision collision)
	{
		groundContacts = Mathf.Max(0, groundContacts - 1);
		canDrive = canSteer = groundContacts > 0;
	}

	public void CarFailed()
	{
		failed = true;
		throttleToAccessFromOtherScripts = 0;
	}

	/// <summary>
	/// The car a collider belongs to (the collider's object or one of its parents), or null. Trigger
	/// colliders on a car are not its body, so they give null.
	/// </summary>
	public static Car Of(Collider other)
	{
		if (other == null || other.isTrigger) {
			return null;
		}
		for (Transform t = other.transform; t != null; t = t.parent) {
			Car car = t.GetComponent<Car>();
			if (car != null) {
				return car;
			}
		}
		return null;
	}
}
