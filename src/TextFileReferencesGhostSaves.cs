/*
 * Holds recorded ghost races. TextFileReferencesGhostSaves gathers ten inspector arrays of text
 * assets into one table indexed by track, then ghost. OpponentGhostData is a lazily created
 * singleton that parses a ghost's serialized strings into car settings, input change times and
 * per-sample positions. It then records the race for analytics, stores the last played track and
 * starts the race from whichever window is open. Its decoders append to its lists, so
 * ResetAllValues must run before a new ghost is loaded.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

public class TextFileReferencesGhostSaves : MonoBehaviour {

	/// <summary>
	/// Unity does not serialize jagged arrays, so this table is rebuilt in Awake from the ten
	/// per-track fields.
	/// </summary>
	public TextAsset[][] allTracksAllGhosts;
	public TextAsset[] track1;
	public TextAsset[] track2;
	public TextAsset[] track3;
	public TextAsset[] track4;
	public TextAsset[] track5;
	public TextAsset[] track6;
	public TextAsset[] track7;
	public TextAsset[] track8;
	public TextAsset[] track9;
	public TextAsset[] track10;

	void Awake()
	{
		allTracksAllGhosts = new TextAsset[10][];
		int trackNum = 0;
		
		// The post-increment hands out indices 0 to 9 in field order, matching the ten slots
		// allocated above.
		AddTrackSavesToArrayOfArrays(track1, trackNum++);
		AddTrackSavesToArrayOfArrays(track2, trackNum++);
		AddTrackSavesToArrayOfArrays(track3, trackNum++);
		AddTrackSavesToArrayOfArrays(track4, trackNum++);
		AddTrackSavesToArrayOfArrays(track5, trackNum++);
		AddTrackSavesToArrayOfArrays(track6, trackNum++);
		AddTrackSavesToArrayOfArrays(track7, trackNum++);
		AddTrackSavesToArrayOfArrays(track8, trackNum++);
		AddTrackSavesToArrayOfArrays(track9, trackNum++);
		AddTrackSavesToArrayOfArrays(track10, trackNum++);
		// These lines index the first three saves of the first track, so track1 needs at least
		// three entries or Awake throws.
		print(allTracksAllGhosts[0][0].name);
		print(allTracksAllGhosts[0][1].name);
		print(allTracksAllGhosts[0][2].name);
	}

	void AddTrackSavesToArrayOfArrays(TextAsset[] trackToAdd, int trackIndex)
	{
		int ghostNum = 0;
		// A fresh array is allocated per track, so later changes to the track fields do not alter
		// this table.
		allTracksAllGhosts[trackIndex] = new TextAsset[trackToAdd.Length];
		foreach (TextAsset ghostSave in trackToAdd)
		{
			allTracksAllGhosts[trackIndex][ghostNum++] = ghostSave;
		}

	}
}

public class OpponentGhostData {
	
	private static OpponentGhostData _instance;
	
	public bool usingDallenex;
	
	public float trackNumber = -1; // set as -1 to indicate it hasn't been set yet
	private string carDetails;
	private string buttonInput;
	private string posAndRots;
	public float timeFinishedRace ;
	
	// decoded details
	public int carNumber;
	public int bodyKitUpgradeNumber;
	public int engineUpgradeNumber;
	public int boostNumber;
	public int brakesNumber;
	public int colour;
	public int gotToFinishLineBool01;
	
	public List<float> timesBoostChanged = new List<float>();
	public List<float> timesBrakesChanged = new List<float>();
	public List<float> positionsY = new List<float>();
	public List<float> positionsZ = new List<float>();
	public List<float> rotationsX = new List<float>();
	
	private OpponentGhostData(){}
	
	/// <summary>
	/// Creates the single instance on first access; the constructor is private, so this property is
	/// the only way to get one.
	/// </summary>
	public static OpponentGhostData instance 
	{
		get 
		{
			if(_instance == null) 
			{
				_instance = new OpponentGhostData();
			}
			
			return _instance;
		}
	}

	public void ResetAllValues()
	{
		Debug.LogWarning("Reset all ghost data values");
		usingDallenex = false;
		carDetails = null;
		buttonInput = null;
		posAndRots = null;
		timeFinishedRace = 0f;
		trackNumber = -1;
		carNumber = -1;
		bodyKitUpgradeNumber = -1;
		engineUpgradeNumber = -1;
		boostNumber = -1;
		brakesNumber = -1;
		colour = -1;
		// New lists replace the old ones instead of clearing them, so anything still holding the
		// previous lists keeps their contents.
		timesBoostChanged = new List<float>();
		timesBrakesChanged = new List<float>();
		positionsY = new List<float>();
		positionsZ = new List<float>();
		rotationsX = new List<float>();
	}

	public void SetGhostPlaybackThenLoadTrack(string _trackNumber, string _gotToFinishLineBool01, string _timeFinishedRace, string _carDetails, string _colour, string _buttonInput, string _posAndRots, bool _usingDallenex)
	{
		// Apart from colour, each decoder leaves its field unchanged on empty input, so values
		// from a previous ghost survive unless ResetAllValues ran first.
		DecodeTrackNumber(_trackNumber);
		DecodeGotToFinishLineBool01(_gotToFinishLineBool01);
		DecodeTimeFinishedRace(_timeFinishedRace);
		DecodeCarDetails(_carDetails);
		DecodeColour(_colour);
		DecodeButtonInput(_buttonInput);
		DecodePosAndRots(_posAndRots);
		usingDallenex = _usingDallenex;
		
		// track this activity
		if(usingDallenex)
		{
			// A multiplayer ghost race has no AI opponent, so the index is set to -1.
			StaticGlobalManager.aiOpponentBeingChallenged = -1;
			Tracking.TrackThisWithTwoStrings("RaceMultiplayer", TrackSelectGuiManager.trackDescriptionsStatic[TrackSelectGuiManager.trackNumberStatic], JumpCarExtension.instance.opponentsUsername);
		}
		else
		{
			// For example, track 2 against opponent 1 gives 2 * 3 + 1 = 7.
			Debug.Log("Ai number being challenged from 0-17 = " + (TrackSelectGuiManager.trackNumberStatic*3 + StaticGlobalManager.aiOpponentBeingChallenged));
			Tracking.TrackThisWithStringInt("RaceSingleplayer", TrackSelectGuiManager.trackDescriptionsStatic[TrackSelectGuiManager.trackNumberStatic], TrackSelectGuiManager.trackNumberStatic*3 + StaticGlobalManager.aiOpponentBeingChallenged);
		}

		// Save the track number that the player started the race on so that on restart it can use this track number.
		if(TrackSelectWindow.instance != null)
		{
			PlayerPrefs.SetInt(PlayerPrefsStrings.LastPlayedTrack, TrackSelectWindow.instance.trackNumber);
		}
		else
		{
			PlayerPrefs.SetInt(PlayerPrefsStrings.LastPlayedTrack, StaticGlobalManager.trackNumber);
		}
		
		// Go to track
		if(WindowManager.defaultManager.getWindowOfType<TrackSelectWindow>() != null)
		{
			// The track select window takes priority. If neither window is found, no race starts,
			// but the music is still changed.
			WindowManager.defaultManager.getWindowOfType<TrackSelectWindow>().StartRaceWithEitherAiOrDallenex(WindowManager.defaultManager.getWindowOfType<TrackSelectWindow>().trackNumber);
		}
		else if(WindowManager.defaultManager.getWindowOfType<GameOverWindow>() != null)
		{
			WindowManager.defaultManager.getWindowOfType<GameOverWindow>().StartRaceWithEitherAiOrDallenex(WindowManager.defaultManager.getWindowOfType<HudWindow>(), WindowManager.defaultManager.getWindowOfType<TrackWindow>() );
		}
		
		// Play music
		Music.ChangeMusic(false); // pass false as first time around it won't have started the race
	}

	void DecodeTrackNumber(string _trackNumber)
	{
		if(_trackNumber == null)
		{
			Debug.LogError("Track number is null - ignore for now but need to double check why this is happening");
		}
		else if(_trackNumber.Length > 0)
		{
			// Invariant culture expects a dot as the decimal separator whatever the device locale;
			// an empty string leaves the previous value in place.
			trackNumber = float.Parse(_trackNumber, CultureInfo.InvariantCulture);
		}
	}

	void DecodeGotToFinishLineBool01(string _gotToFinishLineBool01)
	{
		if(_gotToFinishLineBool01 == null)
		{
			Debug.LogError("_gotToFinishLineBool01 is null");
		}
		else if(_gotToFinishLineBool01.Length > 0)
		{
			// Parsed with the current culture; non-numeric text throws a FormatException.
			gotToFinishLineBool01 = int.Parse(_gotToFinishLineBool01);
		}
	}

	void DecodeTimeFinishedRace(string _timeFinishedRace)
	{
		// A null string throws here, unlike the two decoders above, which check for null.
		if(_timeFinishedRace.Length > 0)
		{
			timeFinishedRace = float.Parse(_timeFinishedRace, CultureInfo.InvariantCulture);
			StaticGlobalManager.opponentTimeFinishedRace = timeFinishedRace;
		}
	}

	void DecodeCarDetails(string _carDetails)
	{
		if(_carDetails.Length > 0)
		{
			// Fields are underscore-separated in the order car, engine, body kit, boost, brakes,
			// so '3_1_2_0_4' gives car 3, engine 1, body kit 2, boost 0 and brakes 4. Fewer than
			// five parts throws IndexOutOfRangeException.
			string[] _carValues = _carDetails.Split('_');
			carNumber = int.Parse(_carValues[0]);
			bodyKitUpgradeNumber = int.Parse(_carValues[2]);
			engineUpgradeNumber = int.Parse(_carValues[1]);
			boostNumber = int.Parse(_carValues[3]);
			brakesNumber = int.Parse(_carValues[4]);
		}
	}

	void DecodeColour(string _colour)
	{
		// for legacy code sake
		if(_colour == null || _colour.Length == 0)
		{
			// Missing colour maps to 0, not the -1 used by ResetAllValues.
			colour = 0;
		}
		else
		{
			colour = int.Parse(_colour);
		}
	}

	void DecodeButtonInput(string _buttonInput)
	{
		if(_buttonInput.Length > 0)
		{
			// Entries are semicolon-separated; the first character picks the list and the rest is
			// a time. '112.5;23.75;' adds 12.5 to the boost times and 3.75 to the brake times, and
			// the empty entry after the last semicolon is skipped.
			string[] _strings = _buttonInput.Split(';');
			foreach(string _inputString in _strings)
			{
				if(_inputString.Length > 0)
				{
					if(_inputString[0] == '1')
					{
						timesBoostChanged.Add( float.Parse(_inputString.Remove(0,1), CultureInfo.InvariantCulture) );
					}
					else if(_inputString[0] == '2')
					{
						timesBrakesChanged.Add( float.Parse(_inputString.Remove(0,1), CultureInfo.InvariantCulture) );
					}
					else
					{
						Debug.LogError("incorrect starting int - needs 1 or 2 but has = " +_inputString[0]);
					}
				}
			}
		}
	}
	
	void DecodePosAndRots(string _posAndRots)
	{
		if(_posAndRots.Length > 0)
		{
			// Each sample is 'Y,Z,rotationX', so the three lists stay parallel: '1.5,20,0.1;'
			// appends 1.5, 20 and 0.1 at the same index. Because commas separate fields, the
			// numbers must use a dot as the decimal separator, which invariant-culture parsing
			// expects.
			string[] _strings = _posAndRots.Split(';');
			foreach(string _posString in _strings)
			{
				if( _posString.Length > 0)
				{
					string[] _values = _posString.Split(',');
					positionsY.Add( float.Parse(_values[0], CultureInfo.InvariantCulture) );
					positionsZ.Add( float.Parse(_values[1], CultureInfo.InvariantCulture) );
					rotationsX.Add( float.Parse(_values[2], CultureInfo.InvariantCulture) );
				}
			}
		}
	}
}
