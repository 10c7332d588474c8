/*
 * Tracks, per boost section, whether this car may still fire a boost. Start creates one flag for
 * each BoostTextureManager in the scene. SetAbleToUseBoostInSection arms a section and starts a
 * coroutine that waits for the car to be settled outside the boost zone. EnableBoost uses up an
 * armed section with an instant velocity change along the booster's forward axis. Both paths clear
 * flags through DeactivateEntireBoostSection, and sound plays only when this object is named
 * "PlayersCar".
 */
using UnityEngine;
using System.Collections;

public class BoostOnCar : MonoBehaviour {
	
	public bool disableBoostsTest;
	
	/// <summary>
	/// Indexed by boost section number, so any section passed in must be below the number of
	/// managers found at Start.
	/// </summary>
	public bool[] ableToUseBoostInSection;
	public int usedBoostNumber = -1;
	
	BoostTextureManager[] boostTextureManagers;
	public bool insideBooster;
	public Car car;
	public BoostZoneChecker boostZoneChecker;
	public SoundOnCamera soundOnCamera;
		
	void OnEnable()
	{
	}
		
	void OnDisable()
	{
	}
	
	void Start()
	{
		boostTextureManagers = (BoostTextureManager[])FindObjectsOfType(typeof(BoostTextureManager));
		// Start must run before either public method, because the array is null until here.
		ableToUseBoostInSection = new bool[boostTextureManagers.Length];
		for (int i = 0; i< boostTextureManagers.Length;i++){
			ableToUseBoostInSection[i] = false;
		}
	}
	
	
	public void SetAbleToUseBoostInSection(int boostSection)
	{
		// Arming a section that is already armed does nothing, so it does not start a second
		// waiting coroutine.
		if (!ableToUseBoostInSection[boostSection]){
		ableToUseBoostInSection[boostSection] = true;
		StartCoroutine("CheckWhenFullyGrounded", boostSection);			
		}
	}
	
	/// <summary>
	/// Returns false when the test switch is set or the section is not armed.
	/// ForceMode.VelocityChange ignores mass, so a force of 10 adds 10 units per second of speed.
	/// </summary>
	public bool EnableBoost(Transform boosterCube, float force, int boostSectionNumber)
	{
		if (disableBoostsTest){
			return false;
		}
		
		if (soundOnCamera == null){
			soundOnCamera = GameObject.Find("SoundEffectsOnCamera").GetComponent<SoundOnCamera>();
		}
		if (!ableToUseBoostInSection[boostSectionNumber]){
			//If car isn't allowed to boost because it hasn't landed boost boost section yet, return false.
			return false;
		}
		
		//This needs to be first, before StopCouroutine etc...
		if (transform.name == "PlayersCar")
		{
			soundOnCamera.PlayBoostSoundEffect(true);
		}
		
		// StopCoroutine by name stops every running CheckWhenFullyGrounded on this behaviour, so
		// the landing handling is skipped after a boost.
		StopCoroutine("CheckWhenFullyGrounded");
		DeactivateEntireBoostSection(boostSectionNumber);
		rigidbody.AddForce(boosterCube.forward * force, ForceMode.VelocityChange);
		
		return true;
	}
	
	IEnumerator CheckWhenFullyGrounded(int boostSection)
	{
		// Polls once a frame and leaves only when the car can steer and drive and is outside the
		// boost zone.
		while (!car.canSteer || (!car.canDrive || boostZoneChecker.insideBoostZone)){
		yield return null;
		}
		if (soundOnCamera == null){
			soundOnCamera = GameObject.Find("SoundEffectsOnCamera").GetComponent<SoundOnCamera>();
		}
		if (transform.name == "PlayersCar"){
		soundOnCamera.PlayBoostSoundEffect(false);		
		}
		// For the player's car this clears every section, not just boostSection; for other cars
		// the loop changes nothing.
		for (int i = 0; i< boostTextureManagers.Length;i++){
			if (car.transform.name == "PlayersCar"){	
			DeactivateEntireBoostSection(i);
			}
		}
			boostTextureManagers[boostSection].CarHasHitDownRamp();
		StopCoroutine("CheckWhenFullyGrounded");	
		
	}
	
	public void DeactivateEntireBoostSection(int boostSectionNumber)
	{
		ableToUseBoostInSection[boostSectionNumber] = false;
	}
	
}
