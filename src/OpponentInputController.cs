/*
 * Replays a ghost opponent's recorded boost and air-brake input while saved positions are playing.
 * Start takes two lists of toggle times from OpponentGhostData and sends "off" for both inputs.
 * Each Update compares each list's next time with the time since the race started. Once that time
 * is reached, it flips that input and moves to the next entry, at most one toggle per list per
 * frame. No entry fires while timeRaceStarted is 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class OpponentInputController : MonoBehaviour {
	
	public InputReceiver inputReceiver;
	/// <summary>
	/// Each entry is a race time at which boost flips; because boosting starts false, the entries
	/// alternate on, off, on.
	/// </summary>
	List<float> timesBoostChanged =new List<float>();
	List<float> timesBrakesChanged =new List<float>();
	bool boosting;
	bool braking;
	public string stringInput;
	int boostChangedIndex;
	int brakesChangedIndex;
	
	// Use this for initialization
	void Awake () {
		
	}
	
	// Use this for initialization
	void Start () {
		if (MainLevelManager.playingSavedLerpPositionsStatic){
			
			timesBoostChanged = OpponentGhostData.instance.timesBoostChanged;
			timesBrakesChanged = OpponentGhostData.instance.timesBrakesChanged;
			//Needed for iteration.
			boostChangedIndex = 0;
			brakesChangedIndex = 0;
			
			inputReceiver.RocketBoostInputReceived(false);
			inputReceiver.AirBrakesInputReceived(false);
			
			braking = false;
			boosting = false;
			
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		if (MainLevelManager.playingSavedLerpPositionsStatic){
			// An index past the end means every recorded change has been replayed.
			if (timesBoostChanged.Count > boostChangedIndex)
			{
				// For example, if the race started at level time 3.0, an entry of 5.2 fires once
				// timeSinceLevelLoad reaches 8.2.
				if (Timer.instance.timeRaceStarted != 0 && 
				timesBoostChanged[boostChangedIndex] <= Time.timeSinceLevelLoad-Timer.instance.timeRaceStarted)
				{	
					if (boosting){
					inputReceiver.RocketBoostInputReceived(false);
					}
					else{
					inputReceiver.RocketBoostInputReceived(true);
					}
					boosting = !boosting;
					//Iterate x.
					boostChangedIndex ++;
				}
			}
		
			if (timesBrakesChanged.Count > brakesChangedIndex)
			{			
					// Uses the same timing rule as boost, with its own index and state.
					if (Timer.instance.timeRaceStarted != 0 && 
					timesBrakesChanged[brakesChangedIndex] <= Time.timeSinceLevelLoad-Timer.instance.timeRaceStarted)
					{	
					if (braking){
						inputReceiver.AirBrakesInputReceived(false);
					}
					else{
						inputReceiver.AirBrakesInputReceived(true);
					}
					braking = !braking;
					//Iterate x.
					brakesChangedIndex ++;
				}
			}
		}
	}
}
