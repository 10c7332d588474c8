/*
 * Runs one car's rocket boost. Each Update decides whether the car is boosting, pushes it forward
 * and counts boost time against CarSettings.boostTimeAllowed. It also switches particles, camera
 * field of view and sound to match. Input arrives through BoostInputReceived. BoostPadLandedOn is
 * a separate coroutine that keeps particles and sound on for a fixed time. Because both paths
 * share one AudioSource, playingSoundFromBoostPad and playingSoundFromInput stop one path from
 * cutting off sound the other still needs. isFadingOut lets a new boost cancel a fade already
 * running.
 */
using UnityEngine;
using System.Collections;

public class RocketBoost : MonoBehaviour {
	
	public bool fakeBoost;
	public float force;
	[HideInInspector]
	public float rocketBoostTimeUsed;
	public AudioSource rocketBoost;
	public float timeToFadeAudioOver;
	[HideInInspector]
	public bool hasBoostRemaining;
	
	bool requestingToBoost;
	
	bool playingSoundFromBoostPad;
	bool playingSoundFromInput;
	bool weAreBoosting;
	bool isFadingOut;
	
	public ChangeFOV changeFov;

		
	public ParticleSystem[] particleSystems;
	
	public CarSettings carSettings;
	

	void Start () {
		
		changeFov = GameObject.Find ("MainCameraInTrackScene").GetComponent<ChangeFOV>();
				
				foreach (ParticleSystem ps in particleSystems){
					ps.enableEmission = false;
					if (rocketBoost.isPlaying){
						rocketBoost.Stop();
					}
				}
	}
	
	public void BoostInputReceived(bool requestingToBoostBool)
	{
		requestingToBoost = requestingToBoostBool;
	}
	
	void Update () {
		
		// With an allowance of 3 and 2.99 used, boost is still available, so the last frame can go
		// slightly over the limit.
		hasBoostRemaining = rocketBoostTimeUsed < carSettings.boostTimeAllowed;
		
		
		// && binds tighter than ||, so fakeBoost alone forces boosting, even with no input, no
		// boost left or no race running.
		weAreBoosting = requestingToBoost && hasBoostRemaining && Timer.instance.racing || fakeBoost;
				
		if (weAreBoosting){
			rocketBoostTimeUsed += Time.deltaTime;
			
				// Scaled by Time.deltaTime because this runs in Update, not FixedUpdate.
				rigidbody.AddForce(transform.forward*force*Time.deltaTime);
			// Sound restarts when it is silent or fading, but only for PlayersCar with sound on.
			if (!rocketBoost.isPlaying || isFadingOut){	
					if (transform.name == "PlayersCar" 
				&& StaticGlobalManager.soundOn){
					RocketBoostAudio(true);
					}
			}
			changeFov.Boosting();
		}
		else
		{
			// A fade starts only when the pad is not using the sound and no fade is already
			// running.
			if (!playingSoundFromBoostPad && rocketBoost.isPlaying && !isFadingOut){
				isFadingOut = true;
				RocketBoostAudio(false);
				Debug.LogWarning ("Starting rocketboost fade ... rocketBoost.isPlaying = " + rocketBoost.isPlaying + "    isFadingOut = " + isFadingOut);
			}
			
			changeFov.ResetFieldOfView();
			
			}

		playingSoundFromInput = weAreBoosting;
		
		foreach (ParticleSystem ps in particleSystems){
			ps.enableEmission = weAreBoosting;
		}
		
}
	
	/// <summary>
	/// Starting stops both fade coroutines and restores full volume. Clearing isFadingOut also ends
	/// any FadeAudio loop still waiting.
	/// </summary>
	void RocketBoostAudio(bool startNow){
				if (startNow){
					StopCoroutine ("FadeRocketBoostAudioOutIEnum");
					StopCoroutine ("FadeAudio");
					rocketBoost.Play();
					rocketBoost.volume = 1;
					isFadingOut = false;
				}
				else{
					StartCoroutine ("FadeRocketBoostAudioOutIEnum");				
				}
	}

	IEnumerator FadeRocketBoostAudioOutIEnum(){
		yield return StartCoroutine(FadeAudio (rocketBoost, timeToFadeAudioOver));
		isFadingOut = false;
	}
	
	/// <summary>
	/// Runs for timeToBoost seconds of Time.time, and the opponent's volume comes from PlayerPrefs
	/// before playing. At the end, particles stay on and sound keeps playing if input boosting
	/// still holds them.
	/// </summary>
	public IEnumerator BoostPadLandedOn(float timeToBoost)
	{
		float currentTime = Time.time;
		
		while (currentTime + timeToBoost > Time.time)
		{			
			foreach (ParticleSystem ps in particleSystems){
				ps.enableEmission = true;
			}
						
				playingSoundFromBoostPad = true;
				
				if (!rocketBoost.isPlaying){
					
				if (transform.name == "OpponentsCar"){
					rocketBoost.volume = PlayerPrefs.GetFloat(PlayerPrefsStrings.OpponentVolumeMultiplier ,1);
				}
					if (StaticGlobalManager.soundOn){
					rocketBoost.Play();}
				}

			
			yield return null;
		}
		
		if (!requestingToBoost || !hasBoostRemaining){
			foreach (ParticleSystem ps in particleSystems){
				ps.enableEmission = false;
			}
		}
		
		playingSoundFromBoostPad = false;
		
		if (rocketBoost.isPlaying && !playingSoundFromInput){
			rocketBoost.Stop();
		}
	}
	
	/// <summary>
	/// With timeToFadeOver 0.5, step is 2, so volume falls about 0.033 per frame at 60 fps. If
	/// isFadingOut is cleared early, the loop exits without stopping the source.
	/// </summary>
	IEnumerator FadeAudio(AudioSource audioSource, float timeToFadeOver)
	{ 
		float start = 1;
		float end = 0;
		float i = 0.0f; 
		float step = 1.0f/timeToFadeOver; 
		
		while (i<=1.0f && isFadingOut) { 
			i += step * Time.deltaTime; 
			audioSource.volume = Mathf.Lerp(start, end, i); 
			yield return null;
		} 
		if (isFadingOut) audioSource.Stop();
	}
}
