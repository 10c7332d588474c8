/*
 * The race scene's root window. On start it persists across scene loads, assigns the light probes,
 * builds every race helper from prefabs in SetUpScripts, applies the ambient colour, and closes
 * the loading window a few frames later. SetUpScripts positions both cars first, then creates a
 * script-reference holder per car and hands those holders to the cameras, input receivers,
 * opponent movement controller and air time calculator, so each step depends on earlier ones. Each
 * frame, Update mirrors pauseSpeed into a static field, forces time scale back to 1 when nothing
 * that slows time is active, and can move the player's car to the finish.
 */
using UnityEngine;
using System.Collections;

public class TrackWindow : Window {
    /// <summary>
    /// Update copies this inspector value into the static field, so it can be read without a
    /// reference to this window.
    /// </summary>
    public float pauseSpeed;
    public static float pauseSpeedStatic;

	/// <summary>
	/// Inspector switch: when it is set, the next Update moves the object named PlayersCar to
	/// instantFinishPos and clears the switch.
	/// </summary>
	public bool putCarToEnd;
	public Transform instantFinishPos;

	public GameObject timer_Prefab;
	public GameObject carPositioning_Prefab;
	public GameObject carScriptRefs_Prefab;
	public GameObject recordButtonPresses_Prefab;
    public GameObject recordPositionAndRotationForDallenex_Prefab;
	public GameObject carCameras_Prefab;
	public GameObject opponentMovementController_Prefab;
	public GameObject opponentInputController_Prefab;
	public GameObject inputReceiver_Prefab;
	public GameObject hudCamera_Prefab;
	public GameObject rewardsForBeatingOpponents_Prefab;
	public GameObject raceFinishedManager_Prefab;
    public GameObject airTimeCalculator_Prefab;

    [HideInInspector] public CarPositioning playerCarPositioning;
    [HideInInspector] public CarPositioning opponentCarPositioning;
    [HideInInspector] public Timer timer;
    [HideInInspector] public CarScriptReferences playerCarScriptRefs;
    [HideInInspector] public CarScriptReferences opponentCarScriptRefs;
    [HideInInspector] public RecordButtonPresses recordButtonPresses;
    [HideInInspector] public RecordPositionAndRotationForDallenex recordPositionAndRotationForDallenex;
    [HideInInspector] public CarCameras carCameras;
    [HideInInspector] public OpponentMovementController opponentMovementController;
    [HideInInspector] public OpponentInputController opponentInputController;
    [HideInInspector] public InputReceiver playerInputReceiver;
    [HideInInspector] public InputReceiver opponentInputReceiver;
    [HideInInspector] public RewardsForBeatingOpponents rewardsForBeatingOpponents;
    [HideInInspector]
    public RaceFinishedManager raceFinishedManager;
    [HideInInspector]
    public AirTimeCalculator airTimeCalculator;

    public Transform instantiatedScriptsParent;
    public Transform playerCarInstantiatePos;
    public Transform opponentCarInstantiatePos;
	public int testOpponentCarNumber = -1;
    public LightProbes lightProbes;
    public Color ambientLightColor;

    public BoostLanding[] boostLandingsPlayer;
    public BoostLanding[] boostLandingsOpponent;
    
    public TutorialManager tutorialManager;

    protected override void Start() {
		base.Start();
        
		DontDestroyOnLoad(gameObject);

        LightmapSettings.lightProbes = lightProbes;
        
        SetUpScripts();

        RenderSettings.ambientLight = ambientLightColor;

        // Started by name, so the string must match the method name.
        StartCoroutine("YieldThenDestroyLoadingWindow");

        // Scaled by the current Time.timeScale, e.g. 0.03 s at scale 1; later time scale changes
        // do not update it here.
        Time.fixedDeltaTime = 0.03F * Time.timeScale;

        // If no object named TutorialManager exists, the inspector value is kept, and Update skips
        // the tutorial checks when it is null.
        if(GameObject.Find("TutorialManager") != null) {
            tutorialManager = GameObject.Find("TutorialManager").GetComponent<TutorialManager>();
        } // end if

        Debug.Log("Time to beat for 24 hour record = " + StaticGlobalManager.timeNeededToSubmit24HourScore);
    } // end Start
	
	IEnumerator YieldThenDestroyLoadingWindow() {
        // Waits three frames, so the loading window closes only after the newly built race objects
        // have run their first frames.
        yield return null;
        yield return null;
        yield return null;
        
        if(WindowManager.defaultManager.getWindowOfType<LoadingWindow>() != null) {
			WindowManager.defaultManager.getWindowOfType<LoadingWindow>().Close();
		} // end if

		yield return new WaitForSeconds(5f);
	} // end YieldThenDestroyLoadingWindow

    void Update() {
        if (pauseSpeedStatic != pauseSpeed) {
            pauseSpeedStatic = pauseSpeed;
        } else if (!DeathTrigger.carFailedBool) {
            if (tutorialManager != null) {
                // With a tutorial present, time scale is restored only when no brakes, boost or
                // boost-landing tutorial is active and neither a pause popup nor a shadows popup
                // is open; both popups slow time in their Start, so restoring here would undo
                // that.
                if (!tutorialManager.brakesBtnTutorialActive &&
                    !tutorialManager.boostBtnTutorialActive &&
                    !tutorialManager.boostLandingsTutorialActive &&
                    Time.timeScale != 1f &&
                    WindowManager.defaultManager.getWindowOfType<PauseMenuPopup>() == null &&
                    WindowManager.defaultManager.getWindowOfType<TurnShadowsOffPopup>() == null
                   ) {
                    Debug.LogWarning("Time.timeScale being changed to 1f");
                    TimeJH.SetTimeScale(1f);
                }
            } else if (Time.timeScale != 1f) {
                TimeJH.SetTimeScale(1f);
            }
        }
		
		if(putCarToEnd == true) {
			// Relies on an object named PlayersCar existing; the switch is cleared so the move
			// happens once.
			GameObject.Find("PlayersCar").transform.position = instantFinishPos.position;
			putCarToEnd = false;
		} // end if
    }

    /// <summary>
    /// Both cars must be positioned before script references are declared, and those references
    /// must exist before the cameras, input receivers, opponent movement controller and air time
    /// calculator receive them.
    /// </summary>
    public void SetUpScripts() {
        // TIMER
        GameObject timer_OBJ = Instantiate(timer_Prefab) as GameObject;
        timer_OBJ.transform.parent = instantiatedScriptsParent;
        timer = timer_OBJ.GetComponent<Timer>();
        timer.StartRaceBtnPressed();
        
        // PLAYER CAR POSITIONING
        GameObject playerPositioning_OBJ = Instantiate(carPositioning_Prefab) as GameObject;
		playerPositioning_OBJ.name = "PlayerCarPositioning";
        playerPositioning_OBJ.transform.parent = instantiatedScriptsParent;
        playerCarPositioning = playerPositioning_OBJ.GetComponent<CarPositioning>();

        // PositionCar(true) returns the player's car object, which later steps pass to the script
        // references, cameras and boost landings.
        GameObject localPlayersCar = playerCarPositioning.PositionCar(true);

        // OPPONENT CAR POSITIONING
        GameObject opponentPositioning_OBJ = Instantiate(carPositioning_Prefab) as GameObject;
		opponentPositioning_OBJ.name = "OpponentCarPositioning";
        opponentPositioning_OBJ.transform.parent = instantiatedScriptsParent;
        opponentCarPositioning = opponentPositioning_OBJ.GetComponent<CarPositioning>();
		opponentCarPositioning.testOpponentCar = testOpponentCarNumber;
		GameObject localOpponentsCar = opponentCarPositioning.PositionCar(false);
		// Marks the car as the opponent only if it has CarSettings; GetComponent's result tests
		// false when the component is missing.
		if(localOpponentsCar.GetComponent<CarSettings>()) {
			localOpponentsCar.GetComponent<CarSettings>().opponent = true;
		}
        
		// PLAYER CAR SCRIPT REFS
		GameObject localCarScriptRefs_OBJ = Instantiate(carScriptRefs_Prefab) as GameObject;
        // The same prefab is instantiated twice, one holder per car, and DeclareCarScripts then
        // binds each holder to its car.
        GameObject opponentsCarScriptRefs_OBJ = Instantiate(carScriptRefs_Prefab) as GameObject;
		localCarScriptRefs_OBJ.transform.parent = instantiatedScriptsParent;
		opponentsCarScriptRefs_OBJ.transform.parent = instantiatedScriptsParent;
		localCarScriptRefs_OBJ.name = "PlayerCarScriptRefs";
		opponentsCarScriptRefs_OBJ.name = "OpponentCarScriptRefs";
		playerCarScriptRefs = localCarScriptRefs_OBJ.GetComponent<CarScriptReferences>();
		opponentCarScriptRefs = opponentsCarScriptRefs_OBJ.GetComponent<CarScriptReferences>();
		playerCarScriptRefs.DeclareCarScripts(localPlayersCar);
		opponentCarScriptRefs.DeclareCarScripts(localOpponentsCar);
		
		// RECORD BUTTON PRESSES
		GameObject recordButtonPresses_OBJ = Instantiate(recordButtonPresses_Prefab) as GameObject;
		recordButtonPresses_OBJ.transform.parent = instantiatedScriptsParent;
		recordButtonPresses = recordButtonPresses_OBJ.GetComponent<RecordButtonPresses>();

        // RECORD POSITION AND ROTATION FOR DALLENEX
        GameObject recordPositionAndRotationForDallenex_OBJ = Instantiate(recordPositionAndRotationForDallenex_Prefab) as GameObject;
        recordPositionAndRotationForDallenex_OBJ.transform.parent = instantiatedScriptsParent;
        recordPositionAndRotationForDallenex = recordPositionAndRotationForDallenex_OBJ.GetComponent<RecordPositionAndRotationForDallenex>();

        // CAR CAMERAS
        GameObject carCameras_OBJ = Instantiate(carCameras_Prefab) as GameObject;
		carCameras_OBJ.transform.parent = instantiatedScriptsParent;
		carCameras = carCameras_OBJ.GetComponent<CarCameras>();
		carCameras_OBJ.name = "MainCameraInTrackScene";
		carCameras.OnCarPlaced(localPlayersCar);
		carCameras.carScriptReferences = playerCarScriptRefs;
		// GetComponent is used without a null check, so the camera prefab must carry a ChangeFOV
		// component.
		carCameras_OBJ.GetComponent<ChangeFOV>().carScriptReferences = playerCarScriptRefs;

		// OPPONENT MOVEMENT CONTROLLER (for moving opponent ghost car during the race)
        GameObject opponentMovementController_OBJ = Instantiate(opponentMovementController_Prefab) as GameObject;
        opponentMovementController_OBJ.transform.parent = instantiatedScriptsParent;
        opponentMovementController = opponentMovementController_OBJ.GetComponent<OpponentMovementController>();
		opponentMovementController.carScriptReferences = opponentCarScriptRefs;

        // OPPONENT CAR INPUT CONTROLLER
        GameObject opponentInputController_OBJ = Instantiate(opponentInputController_Prefab) as GameObject;
        opponentInputController_OBJ.transform.parent = instantiatedScriptsParent;
        opponentInputController = opponentInputController_OBJ.GetComponent<OpponentInputController>();

        // INPUT RECEIVER
        GameObject localInputReceiver_OBJ = Instantiate(inputReceiver_Prefab) as GameObject;
        localInputReceiver_OBJ.transform.parent = instantiatedScriptsParent;
        playerInputReceiver = localInputReceiver_OBJ.GetComponent<InputReceiver>();
		playerInputReceiver.carScriptReferences = playerCarScriptRefs;

		// OPPONENT INPUT RECEIVER
		GameObject opponentInputReceiver_OBJ = Instantiate(inputReceiver_Prefab) as GameObject;
		opponentInputReceiver_OBJ.transform.parent = instantiatedScriptsParent;
		opponentInputReceiver = opponentInputReceiver_OBJ.GetComponent<InputReceiver>();
		opponentInputReceiver.carScriptReferences = opponentCarScriptRefs;
		// The opponent input controller drives the opponent's receiver, which acts on the
		// opponent's references; the player receiver is bound only to the player's references.
		opponentInputController.inputReceiver = opponentInputReceiver;

		// RACE FINISHED MANAGER
		GameObject raceFinishedManager_OBJ = Instantiate(raceFinishedManager_Prefab) as GameObject;
		raceFinishedManager_OBJ.transform.parent = instantiatedScriptsParent;
		raceFinishedManager = raceFinishedManager_OBJ.GetComponent<RaceFinishedManager>();

        // AIR TIME CALCULATOR
        GameObject airTimeCalculator_OBJ = Instantiate(airTimeCalculator_Prefab) as GameObject;
        airTimeCalculator_OBJ.transform.parent = instantiatedScriptsParent;
        airTimeCalculator = airTimeCalculator_OBJ.GetComponent<AirTimeCalculator>();
        // Uses the car exposed by the player's references, so DeclareCarScripts must already have
        // run.
        airTimeCalculator.car = playerCarScriptRefs.car;

        // BOOST LANDING
        for (int i = 0; i < boostLandingsPlayer.Length; i++) {
            boostLandingsPlayer[i].car = localPlayersCar.GetComponent<Car>();
        }

        for (int i = 0; i < boostLandingsOpponent.Length; i++) {
            boostLandingsOpponent[i].car = localOpponentsCar.GetComponent<Car>();
        }
    }
}
