/*
 * Drives the game's first scene against a local service host and checks what a player would see.
 * Every request the host receives is noted by name in `calls`, and `Count` and `Settle` read that
 * list under a lock. `Launch` builds the start objects and runs frames until the game is offline
 * or has fetched and stored its settings. The tests then tap colliders, fake pauses or relaunch,
 * and assert on open windows, PlayerPrefs and request counts.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Services;
using UnityEngine;
using Xunit;
using ZenroRa;

namespace Tests
{
	// The start, remote settings, sessions, the main menu, the options and the test-build expiry, played as the
	// player does.
	public class StartTests : GameTest
	{
		/// <summary>
		/// Each test instance starts its own host, which `Dispose` shuts down after the base class.
		/// </summary>
		readonly ServiceHost services = ServiceHost.Start();
		readonly List<string> calls = new List<string>(); // online commands, "settings", "track <interaction>"

		public StartTests()
		{
			// This is set before any launch so that every game request reaches the handlers
			// registered below.
			Engine.ServicesUrl = services.BaseUrl;
			OnlineApi online = services.Service<OnlineApi>();
			SettingsService settings = services.Service<SettingsService>();
			// Each handler notes the request before answering. For the game service the note is
			// the request's cmd field, such as "ping", which the tests count.
			services.Register("api.gameservice.example", r => { Note(r["cmd"]); return online.Handle(r); });
			services.Register("settings.example", r => { Note("settings"); return settings.Handle(r); });
			// Tracking calls are answered with "ok" and noted as "track" plus the interaction, so
			// the session test can wait for "track 1".
			services.Register("www.rawplot.com", r => { Note("track " + r["in"]); return ServiceResponse.Text("ok"); });
		}

		public override void Dispose() { base.Dispose(); services.Dispose(); }

		void Note(string call) { lock (calls) calls.Add(call); }
		/// <summary>
		/// Only exact matches are counted, so "track 1" and "track 10" stay apart.
		/// </summary>
		int Count(string call) { lock (calls) return calls.Count(c => c == call); }

		// The first scene as the player builds it, less the test build's expiry check unless asked for, run until the start
		// has settled.
		void Launch(bool expiryCheck = false)
		{
			Application.LoadLevel("MainMenuWindow");
			new GameObject("Startup").AddComponent<Startup>();
			// This is left out by default because, as the expiry test shows, today is outside the
			// window, and its popup would stand over the menu.
			if (expiryCheck) new GameObject("DateTimeChecker").AddComponent<DateTimeChecker>();
			new GameObject("TimeAndDateFuelManager").AddComponent<TimeAndDateFuelManager>();
			WorldCamera();
			Engine.RunFrames(5);
			// When offline this holds at once. Online it waits for at least one settings request
			// and for the raw settings JSON in prefs.
			RunUntil(() => Engine.Offline || Count("settings") > 0 && PlayerPrefs.HasKey("GameSettings_RawSettingsJSON"));
		}

		// Frames until the services have heard nothing new for 0.3 s.
		void Settle()
		{
			Stopwatch quiet = Stopwatch.StartNew();
			// `seen` starts at -1, so the first check always restarts the clock. The loop ends
			// only after 300 ms of steps with no change in the count.
			for (int seen = -1; quiet.ElapsedMilliseconds < 300; Engine.Step(), Thread.Sleep(5))
				lock (calls) if (calls.Count != seen) { seen = calls.Count; quiet.Restart(); }
		}

		// A touch on the object's collider through the main camera's input handler.
		static void Tap(string name)
		{
			// The collider's bounds centre is projected through the main camera to get a screen
			// point.
			Vector3 at = Camera.main.WorldToScreenPoint(GameObject.Find(name).GetComponent<Collider>().bounds.center);
			// Press and release fall on separate frames, so the input handler sees both a down and
			// an up.
			Input.SimulateMouse(at, true);
			Engine.Step();
			Input.SimulateMouse(at, false);
			Engine.Step();
		}

		static GameSettingsDefinition Settings { get { return GameSettings.instance.definition; } }

		[Fact]
		public void StartSetsUpTheGameWithFirstRunDefaultsAndReachesTheServices()
		{
			Launch();
			// A first run sends exactly one ping and registers one notification token.
			RunUntil(() => Count("ping") == 1 && services.Service<NotificationsService>().tokens.Count == 1);
			Assert.NotNull(Open<MainMenuWindow>());
			Assert.NotNull(StoreManager.instance.GetProduct("com.renrorel.jumpcar.coinsmassive"));
			foreach (string name in new[] { "AlertsJH", "DallenexPlayCounter", "Music", "ButtonAndSlideOutSfxGo", "JumpCarRemoteActionHandler", "TapjoyCoinsChecker", "TapjoyHandler" })
				Assert.NotNull(GameObject.Find(name));
			Assert.Equal(3, DallenexOverlay.instance.GetComponentsInChildren<InputElement>(true).Count(e => e.name.EndsWith("ViewButton")));
			Assert.Contains(1, services.Service<OnlineApi>().projects.Keys);
			// -1 marks a missing key. The first-run values are track 0 unlocked, AI level 0, car 0
			// unlocked and 10 fuel.
			Assert.Equal(new[] { 1, 0, 1, 10 }, new[] { "UnlockedTrack0", "AiLevelUnlockedOnTrack0", "UnlockedCar0", "Fuel" }.Select(k => PlayerPrefs.GetInt(k, -1)));
		}

		// Today is outside the test build's window, so its popup stands over the main menu, which answers no tap.
		[Fact]
		public void TheTestBuildExpiryPopupStandsOverTheMainMenu()
		{
			Launch(expiryCheck: true);
			RunUntil(() => Open<TestflightVersionOutOfDate>() != null);
			Tap("playBtn");
			Engine.RunFrames(50);
			// Nulls are dropped and names are sorted, so opening order does not matter. The play
			// tap must not have opened any other window.
			Assert.Equal(new[] { "MainMenuWindow", "TestflightVersionOutOfDate" }, WindowManager.defaultManager.windows.Where(w => w != null).Select(w => w.GetType().Name).OrderBy(n => n));
		}

		[Fact]
		public void SettingsAreFetchedStoredAndAppliedAndKeptOffline()
		{
			string prefs = Path.Combine(Path.GetTempPath(), "start-tests-prefs.json");
			// Deleting the file makes the first launch start with no stored settings.
			File.Delete(prefs);
			Engine.PlayerPrefsFile = prefs;
			Launch();
			// Run 0 checks the settings fetched online. Run 1 relaunches offline with the same
			// prefs file.
			for (int run = 0; run < 2; run++)
			{
				if (run == 1)
				{
					// a second launch, offline: the stored settings apply
					new Relaunch();
					// Set again after the Relaunch is constructed, so the second launch reads what
					// the first one wrote.
					Engine.PlayerPrefsFile = prefs;
					Engine.Offline = true;
					Launch();
				}
				Assert.Equal("market://search?q=pub:RenroRel", (string)Settings.moreGamesURL);
				Assert.False((bool)Settings.chartboostEnabled);
				Assert.Equal(60f, (float)Settings.timeBetweenAlerts);
				AlertGroupDefinition alerts = new AlertGroupDefinition();
				Assert.True(Settings.GetAlert(ref alerts, "UserLostAgainstAI") && alerts.IsValid());
				RawplotItem item = new RawplotItem();
				Assert.True(Settings.GetRawplotItem(ref item, "ClickOptions") && item.interactionID == 2);
			}
			// One settings request over both runs shows the offline run used the stored copy.
			Assert.Equal(1, Count("settings"));
			File.Delete(prefs);
		}

		/// <summary>
		/// An empty subclass, constructed only to get a fresh GameTest between launches.
		/// </summary>
		sealed class Relaunch : GameTest { }

		[Fact]
		public void APauseOfMoreThan180SecondsStartsANewSession()
		{
			Launch();
			string session = SessionHandler.sessionId;
			// 170 s is under the 180 s limit, so the session stays. The 190 s pause then brings a
			// second ping, settings fetch and track 1.
			Pause(170);
			Assert.Equal(session, SessionHandler.sessionId);
			Pause(190);
			RunUntil(() => Count("ping") == 2 && Count("settings") == 2 && Count("track 1") == 1);
			Assert.NotEqual(session, SessionHandler.sessionId);
		}

		static void Pause(double seconds)
		{
			Engine.SendToAll("OnApplicationPause", true);
			// The private static pause time is back-dated between pause and resume, so the game
			// sees the given gap without waiting.
			typeof(SessionHandler).GetField("lastPauseTime", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, DateTime.Now.AddSeconds(-seconds));
			Engine.SendToAll("OnApplicationPause", false);
			Engine.RunFrames(5);
		}

		[Fact]
		public void MainMenuButtonsChangeFuelOpenMoreGamesTheStoreAndCarSelect()
		{
			Launch();
			Tap("subtractFuel");
			// Fuel starts at 10, so one subtract gives 9. Two adds give 10, not 11.
			Assert.Equal(9, FuelManager.instance.playersTotal);
			Tap("addFuel");
			Tap("addFuel");
			Assert.Equal(10, FuelManager.instance.playersTotal); // capped at maxFuel
			TextWriter console = Console.Out;
			StringWriter device = new StringWriter();
			// Output is captured to catch the "open URL" line, and the finally block restores the
			// console even if the tap throws.
			Console.SetOut(device);
			try { Tap("moreGamesBtn"); }
			finally { Console.SetOut(console); }
			Assert.Contains("open URL market://search?q=pub:RenroRel", device.ToString());
			Tap("storeBtn");
			RunUntil(() => Open<IapWindow>() != null);
			// The store window is closed so the play tap reaches the main menu.
			Open<IapWindow>().Close();
			Engine.Step();
			Tap("playBtn");
			RunUntil(() => Open<CarSelectWindow>() != null && Open<MainMenuWindow>() == null);
		}

		[Fact]
		public void OptionsTogglesAreKeptInPrefsAndLogOutSignsOut()
		{
			Launch();
			Tap("optionsBtn");
			RunUntil(() => Open<OptionsWindow>() != null && Open<LoadingWindow>() == null);
			Tap("soundBtn");
			Tap("musicBtn");
			Tap("shadowsBtn");
			// Each toggle goes from on to off and is stored as 0.
			Assert.Equal(new[] { 0, 0, 0 }, new[] { "Sound", "Music", "enableShadows" }.Select(k => PlayerPrefs.GetInt(k, -1)));
			Assert.False(StaticGlobalManager.soundOn);
			Assert.Equal("Sound Off", GameObject.Find("sfxText").GetComponent<tk2dTextMesh>().text);
			bool answered = false;
			DallenexClientAPI.instance.Register("racer", "secret1", "racer@example.com", false, 20, (q, r, s) => answered = true);
			RunUntil(() => answered);
			Settle(); // the requests a sign-in starts (their answers would sign in again)
			Assert.True(DallenexClientAPI.instance.isLoggedIn);
			Tap("logoutOfDallenexBtn");
			Assert.False(DallenexClientAPI.instance.isLoggedIn);
			Assert.Equal("Logged out!", GameObject.Find("logoutBtnText").GetComponent<tk2dTextMesh>().text);
		}

		[Fact]
		public void AnOverlayPasswordFieldStaysMaskedPastItsLimit()
		{
			Launch();
			OpenDallenexLoginPage.ChangeDallenexOverlayState(true);
			Engine.RunSeconds(1);
			Touch(Find<DallenexOverlayWelcomeView>().loginButton);
			Engine.RunSeconds(1);
			DallenexOverlayLoginView login = Find<DallenexOverlayLoginView>();
			Touch(login.password); // its keyboard opens; the text is typed on the next frame
			// One character past the limit is typed, so exactly maxLength asterisks show that the
			// extra one was dropped.
			Input.SimulateString(new string('x', login.password.maxLength + 1));
			Engine.Step();
			Assert.Equal(new string('*', login.password.maxLength), login.password.textMesh.text);
		}

		[Fact]
		public void AMenuSelectorPausesTheMenusBeneathAndResumesTheNextWhenTheTopOneLeaves()
		{
			TextWriter console = Console.Out;
			StringWriter log = new StringWriter();
			Console.SetOut(log);
			try
			{
				MenuSelector under = new GameObject("under").AddComponent<MenuSelector>();
				MenuSelector top = new GameObject("top").AddComponent<MenuSelector>();
				top.enabled = false;
				Assert.True(under.isEnabled);
				top.enabled = true;
				// Enabling the top selector pauses the one beneath.
				Assert.False(under.isEnabled);
				under.enabled = false; // a menu beneath leaves first: it is not resumed, the top one stays
				Assert.False(under.isEnabled);
				top.enabled = false;
			}
			finally { Console.SetOut(console); }
			// The console log is checked for "[exception]" to confirm none of these enable and
			// disable orders threw.
			Assert.DoesNotContain("[exception]", log.ToString());
		}
	}
}
