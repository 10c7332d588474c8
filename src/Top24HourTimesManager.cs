/*
 * Fetches online top-time entries per track and car and caches each returned entry for a limited
 * lifespan. Both public overloads go through one private method. A plain lookup may be answered
 * from the cache, while a time submission always posts to the server. A static busy flag lets only
 * one call run at a time, and overlapping calls return without any callback.
 */
using UnityEngine;

public class Top24HourTimesManager : MonoBehaviour {
	#region static
	const double LifespanOfCache = 300;  // 5 minutes
	
	/// <summary>
	/// Shared by all calls; set while a request is in flight and cleared in the response callback
	/// or on a cache hit.
	/// </summary>
	static bool retrievingData = false;
	/// <summary>
	/// Keyed by entry id, which each call matches against the track-and-car key it builds.
	/// </summary>
	static TTLCollection<TopTimesDataItem> dataCache = new TTLCollection<TopTimesDataItem>(true);
	
	/// <summary>
	/// Retreives the data of a dataItem based on on the track passed in.
	/// If it already has the data in cache it will retreive it from the Cache 
	/// instead of making another request to the server for the data. 
	/// </summary>
	/// <returns>Dynamically calls the onFoundData method in the first class is was called from after it receives the requested data</returns>
	/// <param name="trackEnum">Track enum.</param>
	/// <param name="onFoundData">On found data.</param>
	public static void RetrieveTopTimesDataItem (TrackReferences.TrackEnum trackEnum, System.Action<TopTimesDataItem> onFoundData)
	
	{		
		bool submittingTimeToDallenex = false;
		RetrieveTopTimesDataItem(submittingTimeToDallenex,trackEnum,onFoundData);
	}
	
	/// <summary>
	/// Retreiving a special dataItem meant for submitting a new high score to DalleNex and then retreiving the data of that datItem. 
	/// This will always make a server call as this type of dataItem is unique to other dallenex users. 
	/// Later when the method is called to retreive a datItem based on just the track only (above) then it will retreive that information from the Cache 
	/// (as long as it is within the 5 minute timeout)
	/// </summary>
	/// <param name="trackEnum">Track enum.</param>
	/// <param name="name">Player name.</param>
	/// <param name="track">Player track.</param>
	/// <param name="time">Player time.</param>
	/// <param name="topSpeed">Player top speed.</param>
	public static void RetrieveTopTimesDataItem (TrackReferences.TrackEnum trackEnum, string name,string track,string time,string topSpeed)
	
	{		
		bool submittingTimeToDallenex = true;
		// No callback is passed, so a submission only refreshes the cache, and a later lookup for
		// the same track and car can then hit it.
		RetrieveTopTimesDataItem(submittingTimeToDallenex,trackEnum,null,name,track,time,topSpeed);
	}
	
	static void RetrieveTopTimesDataItem (bool submittingTime, TrackReferences.TrackEnum trackEnum, System.Action<TopTimesDataItem> onFoundData, string name =null,string track = null,string time = null, string topSpeed = null)
	
	{	
		//submitting time and return early if being called already
		Debug.LogWarning("retrievingData"+retrievingData);
		Debug.LogWarning("trackEnum = "+trackEnum);
		
		// Overlapping calls are dropped rather than queued, and their onFoundData is never called.
		if(retrievingData == true){
			return;
		}
		retrievingData = true;
		
		// The car name comes from the player's currently selected car, so cached results are kept
		// per track and car.
		string carForAi = StartingCarValues.instance.definitions[StaticCarStats.instance.carSelectedPP()].nameOfCar;
		
		TrackType trackType = TrackReferences.GetTrack(trackEnum);
		
		// For example, a TrackKey of T3 with a car named Rally gives the key T3-Rally.
		string trackKey = trackType.TrackKey()+"-"+carForAi;
		Debug.Log("******** trackKey = "+trackKey);
		
		string listOfTracksWithVersions = StaticGlobalManager.listOfTracksWithVersionNums();	
		
		TTLData<TopTimesDataItem> cachedItem = dataCache.Get(trackKey);
		
		// Submissions skip the cache because they carry new player data that the request must
		// send.
		if (cachedItem == null || submittingTime == true) {			
			Debug.LogWarning("SERVER - REQUESTING DATA FROM SERVER");
			AuthWWW www = new AuthWWW("http://www.scores.example/jumpracer/scores.php", GameSettings.instance.buildSettings.projectKey);
			
			www.form.Add("trackstring", listOfTracksWithVersions);
			
			if(submittingTime == false){
				if(carForAi != null){
					www.form.Add("playercar", carForAi);
				}
				// The lookup overload passes no track, so on that path only the car is added.
				if(track != null){
					www.form.Add("playertrack", track);
				}
			}
			
			if(submittingTime){
				www.form.Add("playername", name);
				www.form.Add("playertrack", track);
				www.form.Add("playertime", time);
				www.form.Add("playercar", carForAi);
				www.form.Add("playertopspeed", topSpeed);			
			}			
			www.Send(delegate(AuthWWW.Result obj) {
				if(obj.error == null){
					Debug.Log(obj.json);
					
					TopTimesData topTimesData = new TopTimesData();
					topTimesData.PopulateFromJSON(obj.json);
					
					// Every returned entry is cached, not just the requested one, so later lookups
					// for other tracks and cars may hit the cache. If no id matches the key, the
					// callback is not called.
					topTimesData.topTimesItems.ForEach(delegate(TopTimesDataItem dataItem) {
						dataCache.Set(dataItem.id, new TTLData<TopTimesDataItem>(dataItem, LifespanOfCache));
						if(dataItem.id == trackKey){	
							Debug.LogWarning("******** MATCHED dataItem.id = "+dataItem.id);								
							retrievingData = false;
							if(onFoundData != null){
								onFoundData(dataItem);
							}
						}
					});						
				}else{
					Debug.LogWarning(obj.error);
				}
				
				// Cleared on both success and error, so later calls are not blocked.
				retrievingData = false;
			});
			
		}else{
			Debug.LogWarning("CACHE - REQUESTING DATA FROM CACHE");
			// On a cache hit, the callback runs synchronously before this method returns.
			retrievingData = false;
			if(onFoundData != null){
				onFoundData(cachedItem.data);
			}
		}

	}
	#endregion
}
