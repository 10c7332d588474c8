/*
 * A boost landing zone for one car (TrackWindow sets car). When the car comes into the zone, the
 * zone's boost section opens on the car (BoostOnCar); landing in it (the wheels on the ground while
 * inside) gives the boost: a push along the zone's forward and the boost flames for timeToBoost
 * seconds. Landing beyond the zone lets BoostOnCar close the section as missed.
 */
using UnityEngine;

public class BoostLanding : MonoBehaviour {

	public Car car;
	public int boostSectionNumber;
	public float force = 10f;
	public float timeToBoost = 1f;

	private bool carInside;
	private bool sectionOpened;

	void OnTriggerEnter(Collider other)
	{
		if (car == null || Car.Of(other) != car) {
			return;
		}
		BoostOnCar boostOnCar = car.GetComponent<BoostOnCar>();
		carInside = true;
		boostOnCar.boostZoneChecker.insideBoostZone = true;
		if (!sectionOpened) {
			sectionOpened = true;
			boostOnCar.SetAbleToUseBoostInSection(boostSectionNumber);
		}
		TryToBoost();
	}

	void OnTriggerExit(Collider other)
	{
		if (car == null || Car.Of(other) != car) {
			return;
		}
		carInside = false;
		car.GetComponent<BoostOnCar>().boostZoneChecker.insideBoostZone = false;
	}

	void Update()
	{
		if (carInside) {
			TryToBoost();
		}
	}

	void TryToBoost()
	{
		if (!car.canDrive || !car.canSteer) {
			return;
		}
		carInside = false;
		if (car.GetComponent<BoostOnCar>().EnableBoost(transform, force, boostSectionNumber)) {
			RocketBoost rocketBoost = car.GetComponent<RocketBoost>();
			rocketBoost.StartCoroutine(rocketBoost.BoostPadLandedOn(timeToBoost));
		}
	}
}
