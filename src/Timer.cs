/*
 * Tracks race time and raises race events. StartRaceBtnPressed clears last-race coin bonuses and
 * starts the countdown. StartTimer marks the start and sets both cars to full throttle. StopTimer
 * or CallRaceFinishedAndFailedNow end the race once and raise raceFinished. After the player
 * finishes, Update raises opponentFinishedRace once the opponent's stored time has passed. This
 * object's own raceFinished handler saves the run for a ghost when the time exceeds the track
 * minimum.
 */
using UnityEngine;

public class Timer : MonoBehaviour 
{
	private static Timer _instance;
	public float timeRaceStarted;
	public float timeRacing;
	/// <summary>
	/// Stays −1 until a race ends, then holds the time the race finished at.
	/// </summary>
	public float timeRaceFinished = -1;
	public bool racing;
	/// <summary>
	/// Set once opponentFinishedRace has been raised, so Update raises it only once.
	/// </summary>
	public bool opponentFinishedRaceBool;
	private bool finishedRace;
	private Car playersCarScript;
	private Car opponentsCarScript;
	
	
	
	//Delegates
	public delegate void CountdownStarted();
	public event CountdownStarted countdownStarted;
	
	public delegate void RaceStarted();
	public event RaceStarted raceStarted;
	
	public delegate void RaceFinished(float time, bool gotToFinishLine);
	public event RaceFinished raceFinished;

	public delegate void OpponentFinishedRace(float time);
	public event OpponentFinishedRace opponentFinishedRace;
	
	
	/// <summary>
	/// Per-track minimum times in milliseconds for recording a ghost, used for track numbers 0 to
	/// 5.
	/// </summary>
	public DefaultInt TrackMinimum1 = new DefaultInt{name = "TrackMinimum1"};
	public DefaultInt TrackMinimum2 = new DefaultInt{name = "TrackMinimum2"};
	public DefaultInt TrackMinimum3 = new DefaultInt{name = "TrackMinimum3"};
	public DefaultInt TrackMinimum4 = new DefaultInt{name = "TrackMinimum4"};
	public DefaultInt TrackMinimum5 = new DefaultInt{name = "TrackMinimum5"};
	public DefaultInt TrackMinimum6 = new DefaultInt{name = "TrackMinimum6"};
	
	private Timer()
	{
	}
	
	/// <summary>
	/// Found lazily by the object name Timer(Clone); this returns null until such an object exists,
	/// and later calls reuse the cached component.
	/// </summary>
	public static Timer instance
	{
		get
		{
			if(_instance == null){
				if(GameObject.Find("Timer(Clone)") == null)
				{
					return null;
				}
				_instance = GameObject.Find("Timer(Clone)").GetComponent<Timer>();				
			}
			return _instance;
		}
	}
	
	void OnEnable()
	{
		// While the object is enabled, raceFinished always has this listener, which
		// SetRaceAsFinished needs because it invokes the event without a null check.
		raceFinished += RecordFinishTimeToGhost;
	}
	
	void OnDisable()
	{
		raceFinished -= RecordFinishTimeToGhost;
	}
	
	public void StartRaceBtnPressed()
	{
		// Clears the coins earned in the last race before a new one starts.
		PlayerPrefs.SetInt(PlayerPrefsStrings.TempCoinsFromWinningLastRace, 0);
		PlayerPrefs.SetInt(PlayerPrefsStrings.TempCoinsFromAirBonusLastRace, 0);	
		
		TimeJH.SetTimeScale(1);
		
		if(GameObject.Find("CountdownOnText") != null)
		{
		// The countdown coroutine is started by name on CountdownOnText; if that object is
		// missing, no countdown runs.
		GameObject.Find("CountdownOnText").GetComponent<CountdownOnText>().StartCoroutine("CountdownStartedIenum");
		}
	}
	
	public void StartTimer()
	{
		// raceStarted is invoked without a null check, so a listener must already be subscribed
		// when this is called.
		raceStarted();
		timeRaceStarted = Time.timeSinceLevelLoad;
		Debug.LogWarning("timeRaceStarted=" + timeRaceStarted);
		racing = true;
		PlayerPrefs.SetInt("throttleShouldBeDown", 1);
		// Both cars are found by name under this object's grandparent, and each is given full
		// throttle.
		playersCarScript = transform.parent.parent.Find("PlayersCar").GetComponent<Car>();
		opponentsCarScript = transform.parent.parent.Find("OpponentsCar").GetComponent<Car>();
		
		
		playersCarScript.throttleToAccessFromOtherScripts = 1;
		opponentsCarScript.throttleToAccessFromOtherScripts = 1;
	}
	
	public void StopTimer()
	{
		SetRaceAsFinished(true);
	}
	
	void Update()
	{
		// timeRacing keeps counting every frame, even after the finish; timeRaceFinished keeps the
		// value from the moment the race ended.
		timeRacing = Time.timeSinceLevelLoad - timeRaceStarted;
		
		// Example: if the opponent's time is 62.5 and the player finished at 60, the event fires
		// on the first frame after timeRacing passes 62.5. If the player finishes later than the
		// opponent, it fires on the next frame.
		if(timeRacing > StaticGlobalManager.opponentTimeFinishedRace && finishedRace && !opponentFinishedRaceBool)
		{
			Debug.LogWarning("@@@@@@@@@@@ Opponent and player are now both finished");
			if(opponentFinishedRace != null)
			{
				opponentFinishedRace(StaticGlobalManager.opponentTimeFinishedRace);
			}
			opponentFinishedRaceBool = true;
			
			Debug.LogWarning("GAME OVER - opponentFinishedRace()");
		}
	}
	
	
	
	
	void RecordFinishTimeToGhost(float time, bool gotToFinishLine)
	{
		// Stored ghost values are cleared first, so a run under the minimum leaves nothing
		// recorded.
		DallenexSaveEverything.instance.NullifyValues();
		
		int minimumRequiredTimeToRecordGhost = 0;		
		// A track number outside 0 to 5 keeps a minimum of 0, so any positive time is recorded.
		if(StaticGlobalManager.trackNumber == 0)
		{
			minimumRequiredTimeToRecordGhost = TrackMinimum1;
		}
		if(StaticGlobalManager.trackNumber == 1)
		{
			minimumRequiredTimeToRecordGhost = TrackMinimum2;
		}
		if(StaticGlobalManager.trackNumber == 2)
		{
			minimumRequiredTimeToRecordGhost = TrackMinimum3;
		}
		if(StaticGlobalManager.trackNumber == 3)
		{
			minimumRequiredTimeToRecordGhost = TrackMinimum4;
		}
		if(StaticGlobalManager.trackNumber == 4)
		{
			minimumRequiredTimeToRecordGhost = TrackMinimum5;
		}
		if(StaticGlobalManager.trackNumber == 5)
		{
			minimumRequiredTimeToRecordGhost = TrackMinimum6;
		}
		
		
		 
		
		Debug.Log("time = " + time + " ... time*1000 = " + time*1000 + " ... minimumRequiredTimeToRecordGhost = " + minimumRequiredTimeToRecordGhost);
		// Example: 45.2 s becomes 45200 and is compared with the minimum in milliseconds; the
		// saved time is "45.200", with three decimals in invariant culture.
		if(time*1000 > minimumRequiredTimeToRecordGhost)
		{
			Debug.Log("Attempting to record ghost as time is greater than minimum required");
			DallenexSaveEverything.instance.RecordTrackNumber(StaticGlobalManager.trackNumber.ToString());
			DallenexSaveEverything.instance.RecordFinishTime(time.ToString("f3", System.Globalization.CultureInfo.InvariantCulture));
			DallenexSaveEverything.instance.RecordWhetherTheyCompletedTrack(gotToFinishLine);
		}
		else
		{
			Debug.Log("NOT RECORDING ghost as time is less than minimum required");
		}
		
		
		
		
	}
	
	public void CallRaceFinishedAndFailedNow()
	{
		SetRaceAsFinished(false);
	}
	
	void SetRaceAsFinished(bool gotToFinishLine)
	{
		// The racing check makes finishing happen once, so a second stop call does nothing; only
		// the player's throttle is cut here.
		if(racing == true)
		{
			timeRaceFinished = timeRacing;
			raceFinished(timeRacing, gotToFinishLine);
			racing = false;
			finishedRace = true;
			PlayerPrefs.SetInt("throttleShouldBeDown", 0);
			playersCarScript.throttleToAccessFromOtherScripts = 0;
		}
	}
}
