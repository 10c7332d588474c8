/*
 * Runs the in-race HUD. Start loads a track window, either the flat test track or "Track" plus the
 * global track number, and also loads the VsWindow. The track's input receiver, button recorder,
 * timer and player car references are then wired into the HUD and its bars. Boost and brake
 * presses go to the input receiver and are recorded. The race-finished event loads a
 * GameOverWindow. Each window it loads is kept in a field so that OnClose can close those same
 * windows.
 */
using UnityEngine;
using System.Collections;

public class HudWindow : WindowJH {
	
	public InputElement boostBtn;
	public InputElement brakesBtn;
	public InputElement restartBtn;
	public InputElement topLeftButton;
	public InputElement tutorialOkBtn;
	public InputElement tutorialOkBtn_OverBoostBtn;
	
	/// <summary>
	/// The restart button's object, hidden in Start when no AI opponent is being challenged.
	/// </summary>
	public GameObject restartBtnGo;
	
	public HUD hud;
	public ScaleInterface scaleInterface;
	public Camera hudCamera;
	
	public SizeOfBoostBar sizeOfBoostBar;
	public SizeOfTimeLeftBar sizeOfTimeLeftBar;
	public CarPositionsOnBar carPositionsOnBar;
	
	[HideInInspector]
	public InputReceiver inputReceiver;
	[HideInInspector]
	public RecordButtonPresses recordButtonPresses;
	[HideInInspector]
	public CarScriptReferences playerCarScriptReferences;
	[HideInInspector]
	public CarPositioning playerCarPositioning;
	[HideInInspector]
	public CarPositioning opponentCarPositioning;
	
	/// <summary>
	/// True while the boost button is held. It is checked one frame after the race starts, so that
	/// a hold begun before the start still gets recorded.
	/// </summary>
	bool boostIsDown = false;
	
	public TutorialManager tutorialManager;

	/// <summary>
	/// Windows this HUD loaded. OnClose closes each one that has been set.
	/// </summary>
	TrackWindow trackToClose;
	GameOverWindow gameOverWindowToClose;
	VsWindow vsWindowToClose;
	
	void OnEnable() {
		boostBtn.inputAction += BoostBtn;
		brakesBtn.inputAction += BrakesBtn;
		restartBtn.inputAction += RestartBtn;
		topLeftButton.inputAction += TopLeftBtn;
		tutorialOkBtn.inputAction += TutorialOkBtn;
		tutorialOkBtn_OverBoostBtn.inputAction += TutorialOkBtn_OverBoostBtn;
	}
	void OnDisable() {
		boostBtn.inputAction -= BoostBtn;
		brakesBtn.inputAction -= BrakesBtn;
		restartBtn.inputAction -= RestartBtn;
		topLeftButton.inputAction -= TopLeftBtn;
		tutorialOkBtn.inputAction -= TutorialOkBtn;
		tutorialOkBtn_OverBoostBtn.inputAction -= TutorialOkBtn_OverBoostBtn;
	}

	protected override void Start() {
		DontDestroyOnLoad(gameObject);
		
		string trackToLoad;
		if(Startup.testingLongTrackStatic) {
			trackToLoad = "TrackFlatTest";
		} else {
			trackToLoad = "Track"+StaticGlobalManager.trackNumber;
		}
		
		// A value of -1 means there is no AI challenge. In that case the restart handler is
		// removed and the button's object is deactivated, so the button neither shows nor
		// responds. Removing it again in OnDisable does nothing.
		if(StaticGlobalManager.aiOpponentBeingChallenged == -1) {
			//if it's not an ai challange

			restartBtn.inputAction -= RestartBtn;
			restartBtnGo.SetActiveRecursively(false);
		}

		// base.Start is called inside each load callback, after the loaded window exists. It
		// therefore runs once for the track, once for the VsWindow and once for each
		// GameOverWindow.
		LoadWindow<TrackWindow>(trackToLoad, delegate(TrackWindow trackWindow) {
			base.Start();
			
			inputReceiver = trackWindow.playerInputReceiver;
			recordButtonPresses = trackWindow.recordButtonPresses;
		
			hud.timer = trackWindow.timer;
			hud.carScriptReferences = trackWindow.playerCarScriptRefs;
			
			sizeOfBoostBar.carScriptReferences = trackWindow.playerCarScriptRefs;
			
			sizeOfTimeLeftBar.carScriptReferences = trackWindow.playerCarScriptRefs;
			
			trackToClose = trackWindow;//used for closing the correct track
			
			Timer.instance.raceFinished += RaceFinishedNow;
			Timer.instance.raceStarted += StartRecordingBoostInputUponRaceStart;//this is needed so that the touching of the boost button doesn't interfear with an early boost input
		});
		
		LoadWindow<VsWindow>("VsWindow", delegate(VsWindow vsWindow) {
			base.Start();

			vsWindowToClose = vsWindow;//used for closing the correct window
			
		});
	}
	
	/// <summary>
	/// Passes on whether the finish line was reached before base.Start runs. It then stores the
	/// window so that OnClose closes it.
	/// </summary>
	void RaceFinishedNow(float time, bool gotToFinishLine) {
		LoadWindow<GameOverWindow>("GameOverWindow", delegate(GameOverWindow gameOverWindow) {

			gameOverWindow.SetWhetherWeGotToTheFinish(gotToFinishLine);
			
			base.Start();
			
			gameOverWindowToClose = gameOverWindow;//used for closing the correct window
			
		});
	}
	
	/// <summary>
	/// DOWN turns boost on. UP, OUT and CANCELLED all count as a release, so a finger sliding off
	/// the button also stops boosting. Both edges are recorded only while Timer.instance.racing is
	/// true.
	/// </summary>
	void BoostBtn(InputElement element, InputElement.InputAction action, IInput input) {
		if(action == InputElement.InputAction.DOWN) {
			boostIsDown = true;
			inputReceiver.RocketBoostInputReceived(true);
			
			if(Timer.instance.racing) {
				recordButtonPresses.RecordInput(RecordButtonPresses.Action.BOOST);
			}
		} else if(action == InputElement.InputAction.UP || action == InputElement.InputAction.OUT || action == InputElement.InputAction.CANCELLED) {
			boostIsDown = false;
			inputReceiver.RocketBoostInputReceived(false);
			
			if(Timer.instance.racing) {
				recordButtonPresses.RecordInput(RecordButtonPresses.Action.BOOST);
			}
		}
	}
	
	/// <summary>
	/// Unlike boost, brake presses and releases are recorded whether or not the race is running.
	/// </summary>
	void BrakesBtn(InputElement element, InputElement.InputAction action, IInput input) {
		if(action == InputElement.InputAction.DOWN) {

			inputReceiver.AirBrakesInputReceived(true);
			
			recordButtonPresses.RecordInput(RecordButtonPresses.Action.BRAKES);
			
		} else if(action == InputElement.InputAction.UP || action == InputElement.InputAction.OUT || action == InputElement.InputAction.CANCELLED) {

			inputReceiver.AirBrakesInputReceived(false);
			
			recordButtonPresses.RecordInput(RecordButtonPresses.Action.BRAKES);
		}
	}
	
	void StartRecordingBoostInputUponRaceStart() {
		StartCoroutine("StartRecordingBoostInput");
	}
	
	IEnumerator StartRecordingBoostInput() {//this is needed so that the touching of the boost button in the intro doesn't interfear with an early boost input
		yield return null;//don't start recording until above variable has been reset to false
		// If boost is still held one frame after the start, a BOOST is recorded with the extra
		// true argument. The DOWN that began the hold came while racing was false, so it was not
		// recorded.
		if(boostIsDown) {
			recordButtonPresses.RecordInput(RecordButtonPresses.Action.BOOST, true);
		}
	}
	
	public void RestartBtn(InputElement element, InputElement.InputAction action, IInput input) {
		if(action == InputElement.InputAction.DOWN) {
				// Global camera input is turned off before the race is restarted, and the click
				// sound plays afterwards.
				GlobalCameraInputHandler.SetEnabled(false);
				StartRaceWithEitherAiOrDallenex();
				ButtonAndSlideOutSfx.PlaySound(ButtonAndSlideOutSfx.SoundType.BUTTON_PRESS);
		}
	}
	
	void TopLeftBtn(InputElement element, InputElement.InputAction action, IInput input) {
		if(action == InputElement.InputAction.DOWN) {
			
			// Pause is offered only in an AI challenge, and only while none of the boost,
			// boost-landing or brakes tutorials is active.
			if(StaticGlobalManager.aiOpponentBeingChallenged != -1) {
				if(!tutorialManager.boostBtnTutorialActive && !tutorialManager.boostLandingsTutorialActive && !tutorialManager.brakesBtnTutorialActive) {
					ShowPauseMenu();
					ButtonAndSlideOutSfx.PlaySound(ButtonAndSlideOutSfx.SoundType.BUTTON_PRESS);
				}
			}
		}
	}

	void ShowPauseMenu() {
		// The callback does nothing with the popup itself; its null check just returns early.
		CorePopupCreator.ShowPopup<PauseMenuPopup>("PauseMenuPopup", delegate(PauseMenuPopup window) {
			if(window == null) {
				//we are already loading a popup
				return;
			}
		});
	}
	
	/// <summary>
	/// The LoadingWindow is shown first. Inside its callback, this HUD is closed, which through
	/// OnClose also closes the track, vs and game-over windows. Then the track select level loads
	/// and any open popup is hidden.
	/// </summary>
	public void BackToTrackSelect() {
		print("Pressed quit");

		WindowManager.defaultManager.LoadWindow<LoadingWindow>("LoadingWindow", delegate(LoadingWindow loadingWindow) {

			this.Close();
			Application.LoadLevel("TrackSelectWindow");
			
			CorePopupCreator.HidePopup();
		});
	}

	/// <summary>
	/// Same sequence as BackToTrackSelect, but it loads the car select level and leaves popups
	/// alone.
	/// </summary>
	public void BackToCarSelect() {
		WindowManager.defaultManager.LoadWindow<LoadingWindow>("LoadingWindow", delegate(LoadingWindow loadingWindow) {

			this.Close();
			Application.LoadLevel("CarSelectWindow");
		});
	}
	
	/// <summary>
	/// Each stored window is closed only if its load callback has run. For example, there is no
	/// GameOverWindow to close before the race finishes.
	/// </summary>
	public override void OnClose () {
		
		if(vsWindowToClose != null)
			vsWindowToClose.Close();
		
		if(trackToClose != null)
			trackToClose.Close();
		
		if(gameOverWindowToClose != null)
			gameOverWindowToClose.Close();
		
		
		base.OnClose ();
	}
	
	/// <summary>
	/// The track length for the position bar is calculated only once the VsWindow has loaded, and
	/// only after the base handler has run.
	/// </summary>
	public override void onWindowLoaded (Window window)
	{
		base.onWindowLoaded (window);
		
		if(window.GetType() == typeof(VsWindow)) {
			//make sure above run first
			carPositionsOnBar.CalculateLengthOfTrack();
		}
	}

	/// <summary>
	/// Closes whichever of the brakes and boost-landing tutorials is active by calling ShowTutorial
	/// with false. Both are checked, so both would close if both were active.
	/// </summary>
	void TutorialOkBtn(InputElement element, InputElement.InputAction action, IInput input) {
		if(action == InputElement.InputAction.DOWN) {
			
			if(tutorialManager.brakesBtnTutorialActive) {
				
				tutorialManager.ShowTutorial(TutorialManager.tutorialType.BRAKES_BTN, false);
			}
			if(tutorialManager.boostLandingsTutorialActive) {
				
				tutorialManager.ShowTutorial(TutorialManager.tutorialType.BOOST_LANDING, false);
			}
		}
	}
	
	/// <summary>
	/// The separate OK button placed over the boost button closes only the boost-button tutorial.
	/// </summary>
	void TutorialOkBtn_OverBoostBtn(InputElement element, InputElement.InputAction action, IInput input) {
		if(action == InputElement.InputAction.DOWN) {
			if(tutorialManager.boostBtnTutorialActive) {
				
				tutorialManager.ShowTutorial(TutorialManager.tutorialType.BOOST_BTN, false);
			}
		}
	}
}
