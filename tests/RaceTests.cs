/*
 * Plays races through the game's windows and checks what they leave in PlayerPrefs, on screen and
 * with the online service. The constructor seeds first-run prefs, settings, an alerts object kept
 * across scene loads and the online client. Online starts a ServiceHost only for tests that need
 * one. TrackSelect opens the coins window and then track select. BuildTrack waits for HudWindow
 * and supplies the track scene's parts by hand, and StartAiRace chains these until the timer is
 * racing with the car on the ground. Contacts and trigger entries are sent as messages, so each
 * test decides when the car lands, takes off, crashes or finishes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Services;
using UnityEngine;
using Xunit;
using ZenroRa;

namespace Tests
{
	// Track select, AI and online challenges, the race from countdown to results, rewards, ghosts, tutorials and fuel.
	public class RaceTests : GameTest
	{
		/// <summary>
		/// Null until Online is called. Dispose stops it only if it was started.
		/// </summary>
		ServiceHost services;

		public RaceTests()
		{
			// What the start and the garage leave behind: first-run progress, settings, the alerts, the online client.
			PlayerPrefsStrings.SetStrings();
			// Index 0 of each key list is the first track or car. Track 0 and car 0 are unlocked,
			// and the AI level on track 0 is 0.
			PlayerPrefs.SetInt(PlayerPrefsStrings.UnlockedTrack[0], 1);
			PlayerPrefs.SetInt(PlayerPrefsStrings.AiLevelUnlockedOnTrack[0], 0);
			PlayerPrefs.SetInt(PlayerPrefsStrings.UnlockedCar[0], 1);
			UnityEngine.Object.DontDestroyOnLoad(new GameObject("AlertsJH").AddComponent<AlertsJH>());
			GameSettings.Init();
			// Each test instance initialises the client, including tests that never start a
			// ServiceHost.
			DallenexClientAPI.Init(1, 18, "DALLENEX_SECRET_PLACEHOLDER");
		}

		public override void Dispose() { base.Dispose(); if (services != null) services.Dispose(); }

		OnlineApi Online()
		{
			// Starts a host and points the game at it. Every test that signs in calls this first.
			services = ServiceHost.Start();
			Engine.ServicesUrl = services.BaseUrl;
			return services.Service<OnlineApi>();
		}

		static void SignIn()
		{
			// Registers racer with no callback and waits until the client reports that it is
			// logged in.
			DallenexClientAPI.instance.Register("racer", "secret", "racer@example.com", false, 20, null);
			RunUntil(() => DallenexClientAPI.instance.isLoggedIn);
		}

		// Track select as car select opens it (with the coins bar it keeps).
		static TrackSelectOpponentHandler TrackSelect()
		{
			Application.LoadLevel("CoinsAndLevelWindow");
			// Two frames let the coins window start before track select loads. The second of
			// running lets track select finish opening before its handler is looked up.
			Engine.RunFrames(2);
			Application.LoadLevel("TrackSelectWindow");
			Engine.RunSeconds(1f);
			return Find<TrackSelectOpponentHandler>();
		}

		// The track scene HudWindow opens (scenes are not written), ready before HudWindow starts: its TrackWindow with the
		// script prefabs of TrackWindow.json, ghost playback on, the spawn points, countdown, finish line and fail volume.
		static TrackWindow BuildTrack()
		{
			RunUntil(() => Find<HudWindow>() != null);
			TrackWindow track = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("TrackWindow"))).GetComponent<TrackWindow>();
			GameObject level = new GameObject("MainLevelManager");
			// The manager is added while its object is inactive, so playingSavedLerpPositions is
			// already set when Awake runs on activation.
			level.SetActive(false);
			level.AddComponent<MainLevelManager>().playingSavedLerpPositions = true;
			level.SetActive(true);
			Application.LoadLevelAdditiveAsync("CountdownOnText");
			GameObject.Find("CountdownOnText").AddComponent<Animation>();
			// Empty objects at the origin, tagged as the player's and the opponent's spawn points.
			new GameObject("PosPeugeot") { tag = "PlayerCarSpawn" };
			new GameObject("OpponentCarSpawn") { tag = "OpponentCarSpawn" };
			Trigger<FinishLineTrigger>("FinishLineTrigger");
			Trigger<DeathTrigger>("DeathTrigger");
			GameObject landing = Trigger<BoostLanding>("BoostLanding");
			landing.AddComponent<BoostTextureManager>();
			// This single landing is listed as the player's boost landing on the track.
			track.boostLandingsPlayer = new[] { landing.GetComponent<BoostLanding>() };
			return track;
		}

		static GameObject Trigger<T>(string name) where T : Component
		{
			// An empty object with a trigger box collider and a component of type T. Tests fire
			// its entry themselves through Enter.
			GameObject go = new GameObject(name);
			go.AddComponent<BoxCollider>().isTrigger = true;
			go.AddComponent<T>();
			return go;
		}

		static void StartAiRace(int ai)
		{
			TrackSelect().LoadAiGhost(ai);
			BuildTrack();
			// Waits for the countdown to end, then two frames later puts the car on the ground.
			RunUntil(() => Timer.instance != null && Timer.instance.racing);
			Engine.RunFrames(2);
			Ground(true);
		}

		static GameObject PlayersCar { get { return GameObject.Find("PlayersCar"); } }

		// The physics' contact messages: the car's wheels on the ground or in the air.
		static void Ground(bool onGround) { PlayersCar.SendMessage(onGround ? "OnCollisionEnter" : "OnCollisionExit", new Collision()); }

		/// <summary>
		/// Sends OnTriggerEnter to the named trigger with the collider of the player car's Body
		/// child.
		/// </summary>
		static void Enter(string trigger) { GameObject.Find(trigger).SendMessage("OnTriggerEnter", PlayersCar.transform.Find("Body").GetComponent<Collider>()); }

		static GameOverWindow Results()
		{
			RunUntil(() => Open<GameOverWindow>() != null);
			return Open<GameOverWindow>();
		}

		[Fact]
		public void ChoosingATrackShowsItsUnlocksBestTimeAndAiSlots()
		{
			PlayerPrefs.SetInt(PlayerPrefsStrings.AiLevelUnlockedOnTrack[0], 3);
			PlayerPrefs.SetInt(PlayerPrefsStrings.UnlockedTrack[1], 1);
			PlayerPrefs.SetInt(PlayerPrefsStrings.AiLevelUnlockedOnTrack[1], 1);
			// Track 0 has three AI beaten. Track 1 is unlocked, with AI level 1 and a best time of
			// 42.03125 s.
			PlayerPrefs.SetFloat(PlayerPrefsStrings.BestTimeOnTrack[1], 42.03125f);
			TrackSelect();
			TrackSelectGuiManager gui = Find<TrackSelectGuiManager>();
			Assert.False(gui.previousBtn.activeSelf);
			// a touch on the next-track button, through the main camera as the player's
			WorldCamera();
			Touch(Find<TrackSelectButtonListener>().nextTrack);
			Engine.RunSeconds(1f);
			Assert.Equal(1, TrackSelectWindow.instance.trackNumber);
			Assert.Equal("Rural Big Drop", gui.trackDescription.text);
			Assert.Equal("BEST - 0:42.031", gui.bestTime.text); // milliseconds in three digits
			Assert.Equal(new[] { true, false, false }, gui.tickImages.Select(t => t.activeSelf)); // first AI beaten, the second to race
			Assert.Equal(new[] { false, true, true }, gui.lockImages.Select(t => t.activeSelf));
			Assert.True(gui.canPlayMultiplayerGos.activeSelf && gui.previousBtn.activeSelf);
			// ChangeTrack(true) moves to a track with no best time, every AI slot locked and
			// multiplayer not offered.
			gui.ChangeTrack(true);
			Engine.RunSeconds(1f);
			Assert.Equal("City Small Jumps", gui.trackDescription.text);
			Assert.Equal("", gui.bestTime.text);
			Assert.All(gui.lockImages, l => Assert.True(l.activeSelf));
			Assert.True(gui.cannotPlayMultiplayerGosPrevTracks.activeSelf && !gui.canPlayMultiplayerGos.activeSelf);
		}

		[Fact]
		public void AnAiIsChallengedOnlyAtItsUnlockedLevelAndItsGhostStartsTheRace()
		{
			TrackSelectOpponentHandler handler = TrackSelect();
			// AI 1 is above the unlocked level 0, so the call is ignored: nothing is challenged
			// and no loading window opens.
			handler.LoadAiGhost(1);
			Engine.RunFrames(5);
			Assert.Equal(-1, StaticGlobalManager.aiOpponentBeingChallenged);
			Assert.Null(Open<LoadingWindow>());
			handler.LoadAiGhost(0);
			OpponentGhostData ghost = OpponentGhostData.instance;
			Assert.Equal(0, StaticGlobalManager.aiOpponentBeingChallenged);
			// The record's finish time is copied both into the ghost data and into the global.
			Assert.Equal(17f, ghost.timeFinishedRace);
			Assert.Equal(17f, StaticGlobalManager.opponentTimeFinishedRace);
			Assert.Equal(new[] { 0, 0, 0, 1 }, new[] { ghost.carNumber, ghost.engineUpgradeNumber, ghost.brakesNumber, ghost.gotToFinishLineBool01 });
			Assert.Equal(new[] { 1f, 3.5f }, ghost.timesBoostChanged); // "11.00;13.50;": boost (1) at 1 s and 3.5 s
			Assert.True(ghost.positionsZ.Count > 50 && ghost.positionsZ.Count == ghost.rotationsX.Count);
			Assert.False(ghost.usingDallenex);
			// Loading the AI ghost goes on to start the race: the HUD opens, track select closes,
			// and the track is 0.
			RunUntil(() => Find<HudWindow>() != null && Find<TrackSelectWindow>() == null);
			Assert.Equal(0, StaticGlobalManager.trackNumber);
		}

		[Fact]
		public void AnOnlineOpponentIsMatchedByRatingOnceSignedInElseThePersuaderOrNoConnectionPopupShows()
		{
			OnlineApi online = Online();
			PlayerPrefs.SetInt(PlayerPrefsStrings.AiLevelUnlockedOnTrack[0], 1);
			TrackSelect();
			TrackSelectButtonHandler buttons = Find<TrackSelectButtonHandler>();
			buttons.PressedMultiplayerBtn();
			RunUntil(() => Open<DallenexPersuaderPopup>() != null);
			// Nothing has been loaded, so the ghost's track is still -1.
			Assert.Equal(-1f, OpponentGhostData.instance.trackNumber);
			CorePopupCreator.HidePopup();
			SignIn();
			buttons.PressedMultiplayerBtn();
			RunUntil(() => Open<MustHaveInternetConnection>() != null); // no ghost at any rating
			CorePopupCreator.HidePopup();
			JumpCarExtension.instance.PlayGhost(new Ghost { id = 42 }); // a ghost whose data is not there
			RunUntil(() => Open<MustHaveInternetConnection>() != null);
			CorePopupCreator.HidePopup();
			Engine.Offline = true; // the failed answer comes back at once
			buttons.PressedMultiplayerBtn();
			RunUntil(() => Open<MustHaveInternetConnection>() != null);
			CorePopupCreator.HidePopup();
			Engine.Offline = false;
			// Only now is there a ghost in range, so the next press finds a match.
			SeedRival(online, 12.5f);
			buttons.PressedMultiplayerBtn();
			RunUntil(() => OpponentGhostData.instance.usingDallenex);
			Assert.Equal("rival", JumpCarExtension.instance.opponentsUsername);
			Assert.Equal(12.5f, OpponentGhostData.instance.timeFinishedRace); // the ghost in the rating range, not the faster one out of it
			Assert.Equal(-1, StaticGlobalManager.aiOpponentBeingChallenged);
			RunUntil(() => Find<HudWindow>() != null);
		}

		// A rival with one ghost on track 0 at the player's rating and a faster one far above it.
		static void SeedRival(OnlineApi online, float time)
		{
			// The rating is the selected car's top speed with no engine or body upgrades, cut to
			// int. The upload test checks the same formula with upgrades 2 and 1.
			int rating = (int)StaticCarStats.instance.topSpeedAfterTakingUpgradesIntoAccount(PlayerPrefs.GetInt(PlayerPrefsStrings.CarSelected), 0, 0);
			string ghost = ((TextAsset)Resources.Load("AiGhostRecord1")).text;
			// Rival exp 500, which the streak test counts as rank 7.
			online.users.Add(new OnlineApi.User { id = 99, username = "rival", password = "x", exp = 500 });
			online.ghosts.Add(new OnlineApi.Ghost { id = 1, userId = 99, rating = rating, track = "DesertIntro-01", data = SetTime(ghost, time), added = DateTime.UtcNow });
			// The second ghost sits at three times the rating and finishes in 1 s. A match outside
			// the range would therefore show a time of 1.
			online.ghosts.Add(new OnlineApi.Ghost { id = 2, userId = 99, rating = rating * 3, track = "DesertIntro-01", data = SetTime(ghost, 1f), added = DateTime.UtcNow });
		}

		static string SetTime(string ghost, float time)
		{
			// Rewrites the quoted timeFinishedRace value in the ghost text. f3 uses the current
			// culture's separator, for example 12.500 under an English or invariant culture.
			return System.Text.RegularExpressions.Regex.Replace(ghost, "\"timeFinishedRace\":\"[^\"]*\"", "\"timeFinishedRace\":\"" + time.ToString("f3") + "\"");
		}

		[Fact]
		public void ARaceRunsFromCountdownWithBoostBrakesAndAirtimeToTheFinishLine()
		{
			PlayerPrefs.SetInt(PlayerPrefsStrings.CarSelected, 3); // a car with air brakes
			TrackSelect().LoadAiGhost(0);
			BuildTrack();
			RunUntil(() => Timer.instance != null);
			Engine.RunSeconds(0.5f);
			CountdownOnText countdown = Find<CountdownOnText>();
			// Half a second into the countdown it reads 3, the race has not started and the versus
			// window is open.
			Assert.Equal("3", countdown.countdownText.text);
			Assert.False(Timer.instance.racing);
			Assert.NotNull(Open<VsWindow>());
			RunUntil(() => Timer.instance.racing);
			Assert.Equal("GO", countdown.countdownText.text);
			Engine.RunFrames(2);
			Assert.Null(Open<VsWindow>());
			Car car = PlayersCar.GetComponent<Car>();
			// The throttle is fully on as soon as the race starts, with no input given.
			Assert.Equal(1f, car.throttleToAccessFromOtherScripts);
			Ground(true);
			HudWindow hud = Find<HudWindow>();
			hud.boostBtn.RaiseInputAction(InputElement.InputAction.DOWN, null);
			Engine.RunSeconds(0.5f);
			hud.boostBtn.RaiseInputAction(InputElement.InputAction.UP, null);
			RocketBoost boost = car.GetComponent<RocketBoost>();
			// The boost is held for half a second. The range 0.4 to 0.6 allows for frame steps.
			Assert.InRange(boost.rocketBoostTimeUsed, 0.4f, 0.6f);
			Assert.True(car.mphOfCar > 0f);
			hud.brakesBtn.RaiseInputAction(InputElement.InputAction.DOWN, null);
			CarSettings settings = car.GetComponent<CarSettings>();
			Assert.True(settings.airBrakesResistance > 0.3f);
			// While the brakes are held, the drag coefficient equals the car's air-brake
			// resistance. Once released, slid off or cancelled, it returns to 0.3.
			Assert.Equal(settings.airBrakesResistance, car.GetComponent<AerodynamicResistance>().Cx);
			hud.brakesBtn.RaiseInputAction(InputElement.InputAction.UP, null);
			foreach (InputElement.InputAction off in new[] { InputElement.InputAction.OUT, InputElement.InputAction.CANCELLED })
			{ // the finger slides off the button, or the touch is cancelled
				hud.brakesBtn.RaiseInputAction(InputElement.InputAction.DOWN, null);
				hud.brakesBtn.RaiseInputAction(off, null);
				Assert.Equal(0.3f, car.GetComponent<AerodynamicResistance>().Cx);
			}
			Ground(false);
			Engine.RunSeconds(1f);
			Enter("BoostLanding"); // coming down onto the boost zone
			float speed = car.rigidbody.velocity.magnitude;
			Ground(true);
			Engine.Step();
			// One second off the ground, then the car enters the boost landing and touches down.
			// One frame later its speed is more than 9 above what it was.
			Assert.True(car.rigidbody.velocity.magnitude > speed + 9f); // the landing's push
			Assert.InRange(AirTimeCalculator.instance.pointsForAir, 9f, 11f); // 1 s in the air at 0.01 coins a millisecond
			Assert.Equal(AirTimeCalculator.instance.pointsForAir.ToString("f0"), hud.hud.airBonusTextGlow.text);
			Enter("FinishLineTrigger");
			// Crossing the finish stops the timer within the same call.
			Assert.False(Timer.instance.racing);
			GameOverWindow results = Results();
			Assert.Equal("Won", results.youWonOrLost.text);
			Assert.Equal(StringFormatting.FormatTimeInSecondsLong(Timer.instance.timeRaceFinished), results.yourTime.text);
			Assert.InRange(Timer.instance.timeRaceFinished, 1f, 3f);
		}

		[Fact]
		public void TheCameraShakesAboutItsSpotAndSettlesThereBelow50Mph()
		{
			StartAiRace(0);
			CarCameras cameras = Find<CarCameras>();
			Vector3 spot = cameras.transform.localPosition;
			cameras.cameraShake = true;
			cameras.shakeModifier = 50f; // a shake of up to a unit, to see
			Car car = PlayersCar.GetComponent<Car>();
			RunUntil(() => car.mphOfCar > 50f);
			Engine.RunSeconds(1f);
			// Above 50 mph, the shake keeps the camera within 2 units of its spot.
			Assert.True(Vector3.Distance(spot, cameras.transform.localPosition) < 2f);
			car.throttleToAccessFromOtherScripts = 0f;
			car.rigidbody.velocity = Vector3.zero;
			Engine.RunSeconds(1f);
			// With the throttle cut and the velocity zeroed, a second later the camera is back
			// within 0.01 of its spot.
			Assert.True(Vector3.Distance(spot, cameras.transform.localPosition) < 0.01f);
		}

		[Fact]
		public void ACarKeptLevelKeepsItsHeadingAndRoll()
		{
			GameObject car = new GameObject("PlayersCar");
			car.transform.eulerAngles = new Vector3(10f, 90f, 0f);
			car.AddComponent<KeepCarsLevel>();
			Engine.RunFrames(3);
			// The angles are rounded to two places before comparing, since Euler angles read back
			// from a transform carry float error.
			Assert.Equal(new[] { 10f, 90f, 0f }, new[] { car.transform.eulerAngles.x, car.transform.eulerAngles.y, car.transform.eulerAngles.z }.Select(a => (float)Math.Round(a, 2)));
		}

		[Fact]
		public void ACrashEndsTheRaceLostWithoutRewards()
		{
			// This main camera is the one the Touch on track select uses after the race.
			WorldCamera();
			StartAiRace(0);
			Engine.RunSeconds(1f);
			Enter("DeathTrigger");
			Assert.True(DeathTrigger.carFailedBool);
			Assert.Equal(0f, PlayersCar.GetComponent<Car>().throttleToAccessFromOtherScripts);
			GameOverWindow results = Results();
			Assert.Equal("Crashed", results.youWonOrLost.text);
			// No coins, the AI level still 0, and track 1's unlock key still absent, so it reads
			// as the default -1.
			Assert.Equal(new[] { 0, 0, -1 }, new[] { CoinsManager.instance.playersTotal, PlayerPrefs.GetInt(PlayerPrefsStrings.AiLevelUnlockedOnTrack[0]), PlayerPrefs.GetInt(PlayerPrefsStrings.UnlockedTrack[1], -1) });
			Assert.False(PlayerPrefs.HasKey(PlayerPrefsStrings.BestTimeOnTrack[0]));
			Assert.Equal("0", results.totalWon.text);
			// Next tears the race down (its parts unsubscribe from the timer as it goes) and opens track select.
			System.IO.TextWriter console = Console.Out;
			System.IO.StringWriter log = new System.IO.StringWriter();
			Console.SetOut(log);
			// Console output is captured while Next runs, and any [exception] line in it fails the
			// test. The console is restored before the assertion.
			results.nextBtn.RaiseInputAction(InputElement.InputAction.UP, null);
			RunUntil(() => Open<TrackSelectWindow>() != null && Find<Timer>() == null);
			Console.SetOut(console);
			Assert.DoesNotContain("[exception]", log.ToString());
			Touch(Find<TrackSelectButtonListener>().nextTrack); // the windows' camera outlives the race
			Assert.Equal(1, TrackSelectWindow.instance.trackNumber);
		}

		[Fact]
		public void BeatingTheLastAiPaysWinAirAndTimeBonusesUnlocksTheNextTrackAndKeepsTheBestTime()
		{
			PlayerPrefs.SetInt(PlayerPrefsStrings.AiLevelUnlockedOnTrack[0], 2);
			StartAiRace(2);
			Ground(false);
			Engine.RunSeconds(0.5f);
			Ground(true);
			Enter("FinishLineTrigger");
			GameOverWindow results = Results();
			float time = Timer.instance.timeRaceFinished;
			// The time bonus is 0.002 coins per millisecond under a minute, cut to int. A 2 s
			// finish gives (60000 - 2000) × 0.002 = 116.
			int air = (int)AirTimeCalculator.instance.pointsForAir, timeBonus = (int)((60000 - time * 1000) * 0.002f);
			Assert.Equal(200 + air + timeBonus, CoinsManager.instance.playersTotal);
			Assert.Equal(new[] { "200", air.ToString(), timeBonus.ToString(), (200 + air + timeBonus).ToString() },
				new[] { results.winBonus.text, results.airBonus.text, results.timeBonus.text, results.totalWon.text });
			// The AI level on track 0 rises to 3, track 1 unlocks with AI level 0, and the
			// just-unlocked flag is set to 1.
			Assert.Equal(new[] { 3, 1, 0, 1 }, new[] { PlayerPrefsStrings.AiLevelUnlockedOnTrack[0], PlayerPrefsStrings.UnlockedTrack[1],
				PlayerPrefsStrings.AiLevelUnlockedOnTrack[1], PlayerPrefsStrings.JustUnlockedNewTrack }.Select(k => PlayerPrefs.GetInt(k, -1)));
			Assert.Equal(time, PlayerPrefs.GetFloat(PlayerPrefsStrings.BestTimeOnTrack[0]));
			Assert.True(Find<RaceFinishedManager>().personalBestAchieved);
		}

		[Fact]
		public void BeatingAnEarlierAiKeepsTheLevelReachedAndUnlocksNoTrack()
		{
			PlayerPrefs.SetInt(PlayerPrefsStrings.AiLevelUnlockedOnTrack[0], 2);
			TrackSelectOpponentHandler handler = TrackSelect();
			handler.testAllowAllAi = true; // any AI raced again, as a restart races one already beaten
			handler.LoadAiGhost(0);
			BuildTrack();
			RunUntil(() => Timer.instance != null && Timer.instance.racing);
			Enter("FinishLineTrigger");
			Assert.Equal("Won", Results().youWonOrLost.text);
			// The AI level stays at 2, and track 1's keys are still absent.
			Assert.Equal(new[] { 2, -1, -1 }, new[] { PlayerPrefsStrings.AiLevelUnlockedOnTrack[0], PlayerPrefsStrings.UnlockedTrack[1],
				PlayerPrefsStrings.AiLevelUnlockedOnTrack[1] }.Select(k => PlayerPrefs.GetInt(k, -1)));
		}

		[Fact]
		public void AnOnlineWinAddsToTheWinStreakAndGainsTheOpponentsRankAsXp()
		{
			OnlineApi online = Online();
			PlayerPrefs.SetInt(PlayerPrefsStrings.AiLevelUnlockedOnTrack[0], 1);
			PlayerPrefs.SetInt(PlayerPrefsStrings.CarSelected, 1); // the first car earns no streak
			// Two wins already, so this win makes three.
			PlayerPrefs.SetInt(PlayerPrefsStrings.WinsInARow, 2);
			SeedRival(online, 12.5f);
			SignIn();
			TrackSelect();
			Find<TrackSelectButtonHandler>().PressedMultiplayerBtn();
			BuildTrack();
			RunUntil(() => Timer.instance != null && Timer.instance.racing);
			Enter("FinishLineTrigger");
			GameOverWindow results = Results();
			Assert.Equal("Won", results.youWonOrLost.text);
			Assert.Equal(3, PlayerPrefs.GetInt(PlayerPrefsStrings.WinsInARow));
			Assert.Equal(200, PlayerPrefs.GetInt(PlayerPrefsStrings.TempCoinsFromWinningLastRace)); // full reward, signed in
			OnlineApi.User me = online.users.Single(u => u.username == "racer");
			// The exp change reaches the service after the results window opens, so the test waits
			// for it.
			RunUntil(() => me.exp > 1);
			Assert.Equal(1 + 7 + 3, me.exp); // the rival's rank (7 for 500 exp) and the streak bonus
			Assert.Equal("7", results.dallenexXpFromWin.text);
		}

		[Fact]
		public void ARaceIsRecordedAndUploadedAsAGhostWhileTheAiGhostPlaysBack()
		{
			OnlineApi online = Online();
			// Engine 2 and body kit 1 on car 0 set both the rating and the carDetails string
			// 0_2_1_0_0.
			PlayerPrefs.SetInt(PlayerPrefsStrings.EngineUpgradeOnCar[0], 2);
			PlayerPrefs.SetInt(PlayerPrefsStrings.BodyKitUpgradeOnCar[0], 1);
			SignIn();
			CultureInfo.CurrentCulture = new CultureInfo("de-DE"); // raced on a device whose decimals are commas
			StartAiRace(0);
			HudWindow hud = Find<HudWindow>();
			hud.boostBtn.RaiseInputAction(InputElement.InputAction.DOWN, null);
			Engine.RunSeconds(0.5f);
			hud.boostBtn.RaiseInputAction(InputElement.InputAction.UP, null);
			Transform opponent = GameObject.Find("OpponentsCar").transform;
			Engine.RunSeconds(2f);
			Assert.True(opponent.position.z > 0.5f); // the AI ghost's recorded positions move its car
			Enter("FinishLineTrigger");
			RunUntil(() => online.ghosts.Count == 1);
			OnlineApi.Ghost saved = online.ghosts[0];
			Assert.Equal("DesertIntro-01", saved.track);
			Assert.Equal((int)StaticCarStats.instance.topSpeedAfterTakingUpgradesIntoAccount(0, 2, 1), saved.rating);
			JSONWrapper data = new JSONWrapper(saved.data);
			string input = null, details = null, time = null, positions = null;
			data.Get("buttonInput", ref input);
			data.Get("carDetails", ref details);
			data.Get("timeFinishedRace", ref time);
			data.Get("posAndRots", ref positions);
			Assert.Matches(@"^1\d+\.\d\d;1\d+\.\d\d;$", input); // boost pressed and let go
			Assert.Equal("0_2_1_0_0", details);
			// The stored time uses a dot whatever the device culture, so it is compared with
			// invariant f3 formatting.
			Assert.Equal(Timer.instance.timeRaceFinished.ToString("f3", CultureInfo.InvariantCulture), time);
			Assert.True(positions.Split(';').Length > 10);
			// Played back, the upload is the same car and upgrades again.
			JumpCarExtension.instance.DecodeJsonFromAiOrDallenex(data, true);
			Assert.Equal(new[] { 0, 2, 1 }, new[] { OpponentGhostData.instance.carNumber, OpponentGhostData.instance.engineUpgradeNumber, OpponentGhostData.instance.bodyKitUpgradeNumber });
		}

		[Fact]
		public void AGhostDecodesUnderACommaLocaleAndWithAnEmptyColour()
		{
			TrackSelectOpponentHandler handler = TrackSelect();
			CultureInfo.CurrentCulture = new CultureInfo("de-DE"); // a device whose decimals are commas
			string ghost = ((TextAsset)Resources.Load("AiGhostRecord1")).text;
			// The colour field is emptied in the text, and it decodes as 0.
			handler.SendAiJsonToJumpCarExtensionString(ghost.Replace("\"colour\":\"1\"", "\"colour\":\"\""));
			OpponentGhostData data = OpponentGhostData.instance;
			Assert.Equal(new[] { 0f, 15.9f, 2f, 5f, 0.5f }, new[] { data.colour, data.timeFinishedRace, data.timesBoostChanged[0], data.timesBoostChanged[1], data.positionsY[0] });
			RunUntil(() => Find<HudWindow>() != null);
		}

		[Fact]
		public void ATimedGhostRecordedUnderACommaLocalePlaysBackFromItsStart()
		{
			CultureInfo.CurrentCulture = new CultureInfo("de-DE"); // recorded and played back on a device whose decimals are commas
			TimedGhostRecorder<JumpCarGhostData, JumpCarGhostHeader> recorder = new TimedGhostRecorder<JumpCarGhostData, JumpCarGhostHeader>();
			recorder.Start();
			recorder.Record(new JumpCarGhostData("boost", "on")); // in the frame it starts: time 0
			Engine.RunSeconds(0.5f);
			recorder.Record(new JumpCarGhostData("boost", "off"));
			// The recorder's output is wrapped in braces to form a complete object for
			// JSONWrapper.
			string json = "{" + recorder.ConvertToJSON() + "}";
			TimedGhostPlayer<JumpCarGhostData, JumpCarGhostHeader> player = new TimedGhostPlayer<JumpCarGhostData, JumpCarGhostHeader>();
			List<string> played = new List<string>();
			player.OnEvent += e => played.Add(e.content);
			player.Load(new JSONWrapper(json));
			player.Update(0.25f);
			player.Update(0.5f);
			// After both updates the two events have come out in the order they were recorded.
			Assert.Equal(new[] { "on", "off" }, played);
		}

		[Fact]
		public void ATutorialIsShownOnceAndDismissedWithItsOkButton()
		{
			TrackSelect().LoadAiGhost(0);
			BuildTrack();
			HudWindow hud = Find<HudWindow>();
			// The tutorial trigger is built after BuildTrack and marked as the boost-landing
			// tutorial.
			Trigger<TutorialTrigger>("BoostZoneTutorial").GetComponent<TutorialTrigger>().boostLandingTutorialTrigger = true;
			RunUntil(() => Timer.instance != null && Timer.instance.racing);
			TutorialManager tutorial = hud.tutorialManager;
			Assert.False(tutorial.boostLandingsTutorialGos.activeSelf || tutorial.okbtn.activeSelf || tutorial.brakesBtnTutorialGos.activeSelf); // hidden until a trigger shows them
			Enter("BoostZoneTutorial");
			Assert.True(tutorial.boostLandingsTutorialActive && tutorial.boostLandingsTutorialGos.activeSelf && tutorial.okbtn.activeSelf);
			Engine.RunSeconds(0.5f);
			// While the tutorial is shown, time runs at under a tenth of its normal speed.
			Assert.True(Time.timeScale < 0.1f);
			hud.tutorialOkBtn.RaiseInputAction(InputElement.InputAction.DOWN, null);
			Assert.False(tutorial.boostLandingsTutorialActive || tutorial.boostLandingsTutorialGos.activeSelf);
			// OK stores the seen flag, which is why the second entry below shows nothing.
			Assert.Equal(1, PlayerPrefs.GetInt(PlayerPrefsStrings.SeenHelper_LandOnBoostZones));
			Engine.RunSeconds(0.5f);
			// Half a second after OK, time runs at full speed again.
			Assert.Equal(1f, Time.timeScale);
			Enter("BoostZoneTutorial");
			Assert.False(tutorial.boostLandingsTutorialActive);
		}

		[Fact]
		public void FuelIsSpentCappedAndRefilledOverTimeAndAfterAnHourAway()
		{
			TimeAndDateFuelManager refill = new GameObject("TimeAndDateFuelManager").AddComponent<TimeAndDateFuelManager>();
			FuelManager fuel = FuelManager.instance;
			PlayerPrefs.SetInt(PlayerPrefsStrings.Fuel, 3);
			Assert.False(fuel.RequestExpendableSpend(4));
			// With 3 fuel, a spend of 4 is refused. Spending 3 is accepted and leaves 0.
			Assert.True(fuel.RequestExpendableSpend(3));
			Assert.Equal(0, fuel.playersTotal);
			Engine.Step();
			Assert.True(PlayerPrefs.HasKey(PlayerPrefsStrings.LastTimeFuelWasAdded)); // a first run stores when refilling starts
			// The last refill is set 25 s in the past, stored as DateTime.ToBinary text.
			PlayerPrefs.SetString(PlayerPrefsStrings.LastTimeFuelWasAdded, DateTime.Now.AddSeconds(-25).ToBinary().ToString());
			Engine.Step();
			Assert.Equal(2, fuel.playersTotal); // one a 10 s, the 5 s left over kept
			Assert.Equal(5, refill.remainderOfSeconds);
			Engine.Step();
			// A further frame adds nothing, because the 5 s left over is short of 10.
			Assert.Equal(2, fuel.playersTotal);
			fuel.AddExpendables(20);
			// Adding 20 to 2 stops at 10, the cap.
			Assert.Equal(10, fuel.playersTotal);
			fuel.RequestExpendableSpend(10);
			// All fuel is spent first, so the refill on return is visible. Focus is then lost and
			// regained with the close time set an hour back.
			refill.SendMessage("OnApplicationFocus", false);
			PlayerPrefs.SetString(PlayerPrefsStrings.LastTimeAppWasClosed, DateTime.Now.AddHours(-1).ToBinary().ToString());
			refill.SendMessage("OnApplicationFocus", true);
			Assert.Equal(10, fuel.playersTotal); // a whole hour away refills to the cap (not its 0 seconds past the minute)
		}
	}
}
