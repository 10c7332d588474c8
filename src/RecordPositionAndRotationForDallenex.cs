/*
 * Samples the player's car every few physics steps into a text recording. When the Timer raises
 * raceFinished, it passes that recording, together with the car's type, upgrades and colour, to
 * DallenexSaveEverything. The car references come from the TrackWindow found in Awake.
 */
using UnityEngine;
using System.Globalization;

public class RecordPositionAndRotationForDallenex : MonoBehaviour
{
	public bool performRecording;
	
	public bool printOneRecording;
	public bool printEachRecording;
	public int numberOfFramesBetweenRecording = 4;

	private int framesUntilNextRecording;
	private Transform transformToRecord;
	
	public string recordingString;
	
	public CarScriptReferences carScriptReferences;
	public TrackWindow trackWindow;
	
	void Awake()
	{
		trackWindow = WindowManager.defaultManager.getWindowOfType<TrackWindow>();
		carScriptReferences = trackWindow.playerCarScriptRefs;

		performRecording = true;
	}
	
	void Start()
	{
	}

	void OnEnable() {
		Timer.instance.raceFinished += SavePosAndRotUponRaceFinish;
	}
	
	void OnDisable() {
		Timer.instance.raceFinished -= SavePosAndRotUponRaceFinish;
	}

	void FixedUpdate()
	{
		// The transform is looked up again each step while it is null, so recording begins once
		// the car reference is available.
		if (transformToRecord == null) {
			transformToRecord = carScriptReferences.carTransform;
		}

		if (performRecording && transformToRecord != null)
		{
		
			// The countdown starts at 0, so the first sample is taken on the first step. After
			// that, one is taken every numberOfFramesBetweenRecording steps, every 4th by default.
			framesUntilNextRecording--;
			if (framesUntilNextRecording <= 0)
			{
				framesUntilNextRecording = numberOfFramesBetweenRecording;
				AppendRecording(transformToRecord.position, transformToRecord.rotation.eulerAngles);
					if (printEachRecording) print(recordingString);
					if (printOneRecording) { print(recordingString); printOneRecording = false; }
			}
			
			
		}
	}
	
	/// <summary>
	/// Only y, z and the x rotation are kept. Each has two decimals in invariant culture, so the
	/// decimal mark stays a dot and cannot clash with the commas. Position (0, 1.234, 5.6) with
	/// rotation x 30 gives "1.23,5.60,30.00;".
	/// </summary>
	void AppendRecording(Vector3 pos, Vector3 rot){
			recordingString += "" + pos.y.ToString("f2", CultureInfo.InvariantCulture) + "," + pos.z.ToString("f2", CultureInfo.InvariantCulture) + "," + rot.x.ToString("f2", CultureInfo.InvariantCulture) + ";";
	}
	
	void SavePosAndRotUponRaceFinish(float time, bool gotToFinishLine) {
		int typeOfCar = PlayerPrefs.GetInt(PlayerPrefsStrings.CarSelected);
		// Joined with underscores as car_engine_bodykit_boost_brakes, for example "2_1_0_3_0".
		string carDataString =   string.Empty + typeOfCar + "_" + 
						PlayerPrefs.GetInt(PlayerPrefsStrings.EngineUpgradeOnCar[typeOfCar]) + "_" + 
						PlayerPrefs.GetInt(PlayerPrefsStrings.BodyKitUpgradeOnCar[typeOfCar]) + "_" + 
						PlayerPrefs.GetInt(PlayerPrefsStrings.BoostUpgradeOnCar[typeOfCar]) + "_" + 
						PlayerPrefs.GetInt(PlayerPrefsStrings.BrakesUpgradeOnCar[typeOfCar]);

		DallenexSaveEverything.instance.RecordPosAndRot(recordingString);
		DallenexSaveEverything.instance.RecordCarDetails(carDataString);
		DallenexSaveEverything.instance.RecordColour(PlayerPrefs.GetInt(PlayerPrefsStrings.ColourOnCar[typeOfCar]).ToString());
	}
}
