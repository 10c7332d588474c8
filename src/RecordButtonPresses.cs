/// <summary>
/// Logs the player's boost and brake presses as one string and hands it to DallenexSaveEverything
/// when the Timer raises raceFinished. Each press appends a code, 1 for boost and 2 for brakes,
/// then the seconds since the race started with two decimals and a semicolon. Boost at 3.456 s
/// gives "13.46;", and presses before the start are stamped 0.00. Update mirrors the string into
/// savedRecordedString.
/// </summary>
public class RecordButtonPresses : UnityEngine.MonoBehaviour {

	public enum Action {BOOST, BRAKES}

	private string recordedString = string.Empty;
	private string savedRecordedString = string.Empty;

	void Awake()
	{
	}

	void OnEnable() {
		Timer.instance.raceFinished += SaveInputUponRaceFinish;
	}
	
	void OnDisable() {
		Timer.instance.raceFinished -= SaveInputUponRaceFinish;
	}

	public void RecordInput(Action action) {
		RecordInput(action, false);
	}

	public void RecordInput(Action action, bool beforeTimerStarted) {
		if (action == Action.BOOST)
			{
				recordedString += "1";
			}
			else if (action == Action.BRAKES)
			{
				recordedString += "2";
			}

			if (beforeTimerStarted) {
				recordedString += 0f.ToString("f2", System.Globalization.CultureInfo.InvariantCulture) + ";";
			} else {
				recordedString += (UnityEngine.Time.timeSinceLevelLoad - Timer.instance.timeRaceStarted).ToString("f2", System.Globalization.CultureInfo.InvariantCulture) + ";";
			}
	}
	
	void Update() {
		if (recordedString != savedRecordedString)
		{
			if (recordedString != null) savedRecordedString = recordedString;
		}
		
	}

	void SaveInputUponRaceFinish(float time, bool gotToFinishLine) {
		DallenexSaveEverything.instance.RecordButtonInput(recordedString);
	}
}
