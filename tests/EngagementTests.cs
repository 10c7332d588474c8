using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Services;
using UnityEngine;
using Xunit;

namespace Tests
{
	// The pause menu, helper popups, low-FPS advice, 24-hour top times, server alerts, remote
	// actions, analytics and push notifications.
	public class EngagementTests : GameTest
	{
		/// <summary>
		/// Console.SetOut is process-wide, so the real writer is kept here for Dispose to restore;
		/// otherwise later tests would print into this test's writer.
		/// </summary>
		readonly TextWriter console = Console.Out;
		readonly StringWriter device = new StringWriter(); // what the stand-ins print (URLs opened ...)
		ServiceHost services;

		public EngagementTests()
		{
			Console.SetOut(device);
			PlayerPrefsStrings.SetStrings();
		}

		public override void Dispose()
		{
			base.Dispose();
			Console.SetOut(console);
			// The host exists only if a test called Service, so it is stopped only in that case.
			if (services != null) services.Dispose();
		}

		T Service<T>() where T : class, IService
		{
			// The host is started on first use, and Engine.ServicesUrl is set before any request
			// is made, so WWW routes requests to it. A test that never asks for a service starts
			// no host.
			if (services == null) { services = ServiceHost.Start(); Engine.ServicesUrl = services.BaseUrl; }
			return services.Service<T>();
		}

		// The start as the game runs it (the main menu and Startup), with these remote settings already cached.
		static void Launch(string settings)
		{
			// The settings go into the cached definition before the main menu and Startup are
			// created, so Startup reads them on its first frames.
			GameSettings.Init();
			GameSettings.instance.definition.UpdateJSON(settings);
			Application.LoadLevel("MainMenuWindow");
			new GameObject("Startup").AddComponent<Startup>();
			Engine.RunFrames(3);
		}

		// A touch on the button: pressed and let go on it.
		static void Tap(InputElement button)
		{
			// DOWN followed by UP on the same element counts as a tap; the frames after it let the
			// handlers' results (windows opening or closing) take effect.
			button.RaiseInputAction(InputElement.InputAction.DOWN, null);
			button.RaiseInputAction(InputElement.InputAction.UP, null);
			Engine.RunFrames(3);
		}

		// A track running at 5 frames a second (the track scene is not written: its window alone, inactive) until the advice shows.
		static TurnShadowsOffPopup SlowTrack()
		{
			// Each 0.2 s step is one frame, which gives 5 fps. At most 20 steps are run, about 4
			// simulated seconds, and the loop stops as soon as the advice opens. If it never
			// opens, the method returns null.
			GameSettings.Init();
			new GameObject("WindowManager").AddComponent<WindowManager>();
			GameObject track = new GameObject("Track0");
			// The track object is kept inactive, so only its window takes part, not the scene's
			// behaviours.
			track.SetActive(false);
			WindowManager.defaultManager.openWindow(track.AddComponent<TrackWindow>());
			new GameObject("FpsCounter").AddComponent<FpsCounter>();
			for (int i = 0; i < 20 && Open<TurnShadowsOffPopup>() == null; i++) Engine.Step(0.2f);
			return Open<TurnShadowsOffPopup>();
		}

		static CarShadowProjector Shadow()
		{
			// This name is what ShadowsTurnedOffOnAdviceStayOffInTheNextRace passes to
			// GameObject.Find to destroy the shadow.
			GameObject go = new GameObject("Blob Shadow Projector"); // on the car prefab
			CarShadowProjector shadow = go.AddComponent<CarShadowProjector>();
			shadow.projector = go.AddComponent<Projector>();
			return shadow;
		}

		[Fact]
		public void PauseMenuPausesResumesRestartsAndQuitsToTrackSelect()
		{
			GameSettings.Init();
			StaticGlobalManager.trackNumber = 0;
			StaticGlobalManager.aiOpponentBeingChallenged = 0;
			Application.LoadLevel("HudWindow");
			RunUntil(() => Open<HudWindow>() != null);
			HudWindow hud = Open<HudWindow>();
			// The HUD is looked up again on every call because a restart replaces it, and the
			// captured hud would then be destroyed.
			Func<PauseMenuButtonListener> pause = () => { Tap(Open<HudWindow>().topLeftButton); RunUntil(() => Open<PauseMenuPopup>() != null); return Find<PauseMenuButtonListener>(); };

			PauseMenuButtonListener menu = pause();
			Assert.True(MainLevelManager.gamePaused);
			// Only near zero is required, not exactly zero, while resuming must give back exactly
			// 1.
			Assert.True(Time.timeScale < 0.001f);
			Assert.Equal(0f, AudioListener.volume);
			Touch(menu.close);
			Assert.Null(Open<PauseMenuPopup>());
			Assert.False(MainLevelManager.gamePaused);
			Assert.Equal(1f, Time.timeScale);
			Assert.Equal(1f, AudioListener.volume);

			Touch(pause().restartBtn);
			// A destroyed Unity object compares equal to null, so this waits until the old HUD is
			// gone and a new one is open.
			RunUntil(() => hud == null && Open<HudWindow>() != null);
			Assert.Null(Open<PauseMenuPopup>());

			Touch(pause().mainMenuBtn);
			RunUntil(() => Open<TrackSelectWindow>() != null);
			Assert.Null(Open<HudWindow>());
			Assert.Null(Open<PauseMenuPopup>());
		}

		[Fact]
		public void TheFirstCarHelperIsShownOnceWhenTheCarIsAffordable()
		{
			GameSettings.Init();
			// Exactly the cost of the second car is added, which makes it just affordable and
			// triggers the helper.
			CoinsManager.instance.AddExpendables((int)StartingCarValues.instance.definitions[1].cost);
			Application.LoadLevel("CarSelectWindow");
			RunUntil(() => Open<HelperPopupWindow>() != null);
			HelperPopupWindow helper = Open<HelperPopupWindow>();
			Assert.Contains("buy your next car", helper.bodyText.text);
			Touch(Find<HelperPopupButtonListener>().close);
			Assert.Null(Open<HelperPopupWindow>());

			// Loading the garage a second time and waiting 3 s with no helper shows that it
			// appears only once.
			Application.LoadLevel("CarSelectWindow");
			Engine.RunSeconds(3);
			Assert.NotNull(Open<CarSelectWindow>());
			Assert.Null(Open<HelperPopupWindow>());
		}

		[Fact]
		public void LowFrameRateOnATrackAdvisesOnceToTurnShadowsOff()
		{
			CarShadowProjector shadow = Shadow();
			TurnShadowsOffPopup advice = SlowTrack();
			Assert.NotNull(advice);
			Assert.True(MainLevelManager.gamePaused);
			Touch(advice.turnOffShadows);
			Assert.Null(Open<TurnShadowsOffPopup>());
			Assert.False(shadow.projector.enabled);
			Assert.Equal(1f, Time.timeScale);

			// Another 4 simulated seconds at 5 fps pass without the advice reopening, which shows
			// that it is given only once.
			for (int i = 0; i < 20; i++) Engine.Step(0.2f);
			Assert.Null(Open<TurnShadowsOffPopup>());
		}

		[Fact]
		public void TheGoToShopPopupOpensTheStore()
		{
			GameSettings.Init();
			Application.LoadLevel("CarSelectWindow");
			Engine.RunSeconds(1);
			CarSelectButtonHandler garage = Find<CarSelectButtonHandler>();
			garage.CarSelected(UnitDefinition.UnitType.CAR2);
			garage.ConfirmCarPurchaseBtnPressed(true); // no coins
			RunUntil(() => Open<GoToShopPopupWindow>() != null);
			Touch(Open<GoToShopPopupWindow>().yesBtn);
			RunUntil(() => Open<IapWindow>() != null);
			Assert.Null(Open<GoToShopPopupWindow>());
		}

		[Fact]
		public void TopTimesAreSubmittedAndShownOnTheTrackSelectTicker()
		{
			TopTimesService board = Service<TopTimesService>();
			GameSettings.Init();
			TrackType track = TrackReferences.trackTypeList[0];
			// This key (track key, "-", car name) is what the board stores under, and it is also
			// the tail of the URL opened on tapping.
			string key = track.TrackKey() + "-" + StartingCarValues.instance.definitions[0].nameOfCar;
			Top24HourTimesManager.RetrieveTopTimesDataItem(track.trackEnum, "Racer", key, "41.250", "120.000");
			RunUntil(() => board.boards.ContainsKey(key));
			// The extra frames give the game time to handle the service's reply before the level
			// changes.
			Engine.RunFrames(5);

			Application.LoadLevel("TrackSelectWindow");
			RunUntil(() => Open<TrackSelectWindow>() != null);
			ScrollingText ticker = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("ScrollingText"))).GetComponent<ScrollingText>();
			RunUntil(() => ticker.textMesh.text.Contains("Racer 41.250"));
			// The time needed to submit a score comes from what the service sent, not from a
			// constant in the game.
			Assert.Equal(float.Parse(TopTimesService.OpenTime), StaticGlobalManager.timeNeededToSubmit24HourScore);
			Tap(ticker.btn);
			Assert.Contains("open URL http://www.scores.example/jumpracer/?track=" + key, device.ToString());
		}

		/// <summary>
		/// There is one alert group for CarSelectScreenOpened. Its gift alert needs AIProgress
		/// &gt;= 1 and has two buttons; Take grants 300 coins. After one alert, others are blocked
		/// for 60 s.
		/// </summary>
		const string AlertSettings = @"{""alertsEnabled"": true, ""timeBetweenAlerts"": 60, ""alerts"": [{""name"": ""CarSelectScreenOpened"", ""alertDefinitions"": [
			{""name"": ""gift"", ""title"": ""A gift"", ""body"": ""Coins for a winner"", ""type"": ""internal"", ""priority"": 1, ""count"": 3, ""timebetween"": 0,
			 ""criteria"": {""type"": ""AiProgressCriteria"", ""AIProgress"": 1, ""operator"": "">=""},
			 ""buttons"": [{""text"": ""Later""}, {""text"": ""Take"", ""actions"": [{""type"": ""coins"", ""payload"": ""300""}]}]}]}]}";

		[Fact]
		public void AServerAlertPassingItsCriteriaAndThrottleRunsItsButtonsActions()
		{
			Launch(AlertSettings);
			AlertsJH.TryTriggerAlert("CarSelectScreenOpened");
			Engine.RunSeconds(1);
			Assert.Null(Open<AlertPopup>()); // no AI beaten yet

			// Unlocking the first AI level on track 0 is what meets the AIProgress >= 1 criterion.
			PlayerPrefs.SetInt(PlayerPrefsStrings.AiLevelUnlockedOnTrack[0], 1);
			AlertsJH.TryTriggerAlert("CarSelectScreenOpened");
			RunUntil(() => Open<AlertPopup>() != null && Open<AlertPopup>().gameObject.activeSelf);
			AlertPopup popup = Open<AlertPopup>();
			Assert.Equal("A gift", popup.titleText.text);
			Assert.Equal("Take", popup.yesBtnText.text);
			Assert.Equal("Later", popup.noBtnText.text);
			Assert.False(popup.closeBtn.gameObject.activeSelf); // two buttons: no close button
			int coins = CoinsManager.instance.playersTotal;
			Touch(popup.yesBtn);
			Assert.Null(Open<AlertPopup>());
			Assert.Equal(coins + 300, CoinsManager.instance.playersTotal);

			AlertsJH.TryTriggerAlert("CarSelectScreenOpened"); // within timeBetweenAlerts
			Engine.RunSeconds(1);
			Assert.Null(Open<AlertPopup>());
		}

		[Fact]
		public void RemoteActionsGrantCoinsOpenAWindowAndAnExternalUrl()
		{
			Launch("{}");
			Alerts.Init();
			int coins = CoinsManager.instance.playersTotal;
			RemoteActionManager.HandleRemoteAction(new RemoteAction { type = "coins", payload = "5000000" });
			Assert.Equal(coins + 1000000, CoinsManager.instance.playersTotal); // at most a million at once
			RemoteActionManager.HandleRemoteAction(new RemoteAction { type = "internal", payload = "StoreWindow" });
			RunUntil(() => Open<IapWindow>() != null);
			RemoteActionManager.HandleRemoteAction(new RemoteAction { type = "internal", payload = "TrackSelectWindow" }); // outside a race: no HUD to close
			RunUntil(() => Open<TrackSelectWindow>() != null);
			RemoteActionManager.HandleRemoteAction(new RemoteAction { type = "external", payload = "http://games.example/jumpcar" });
			Assert.Contains("open URL http://games.example/jumpcar", device.ToString());
			PlayerPrefs.SetInt(PlayerPrefsStrings.AiLevelUnlockedOnTrack[0], 1); // multiplayer is open once the first AI is beaten
			RemoteActionManager.HandleRemoteAction(new RemoteAction { type = "internal", payload = "Multiplayer" });
			RunUntil(() => Open<DallenexPersuaderPopup>() != null); // signed out: asked to sign in
		}

		[Fact]
		public void AnalyticsHitsCarryTheirParameters()
		{
			RawplotService rawplot = Service<RawplotService>();
			GameSettings.Init();
			RunUntil(() => PlayerPrefs.HasKey("GameSettings_RawSettingsJSON")); // the served settings first, then the test's
			// Each tracked name is mapped to a campaign and interaction ID, which are checked
			// below as the ca and in parameters.
			GameSettings.instance.definition.UpdateJSON(@"{""rawplotEnabled"": true, ""tracking"": [
				{""name"": ""BuyUpgrade"", ""campaignID"": 1, ""interactionID"": 8}, {""name"": ""GameOverSp"", ""campaignID"": 1, ""interactionID"": 14},
				{""name"": ""RaceMultiplayer"", ""campaignID"": 1, ""interactionID"": 20}]}");
			Tracking.TrackThisWithStringInt("BuyUpgrade", "Eng", 2);
			RunUntil(() => rawplot.Hits().Count == 1);
			Tracking.TrackThisWithTwoStringsAndInt("GameOverSp", "Win", "Track 2 AI 1", 41250);
			RunUntil(() => rawplot.Hits().Count == 2);
			Tracking.TrackThisWithTwoStrings("RaceMultiplayer", "Track 1", "Racer");
			RunUntil(() => rawplot.Hits().Count == 3);
			var upgrade = rawplot.Hits()[0];
			var gameOver = rawplot.Hits()[1];
			Assert.Equal(new[] { "Track 1", "Racer" }, new[] { rawplot.Hits()[2]["px1"], rawplot.Hits()[2]["px2"] });
			// Trace of the BuyUpgrade hit: campaign 1 and interaction 8 become ca "1" and in "8",
			// "Eng" becomes px1, px2 stays empty, and 2 becomes px6. The GameOverSp hit differs
			// with px10 "1" against "0" here.
			Assert.Equal(new[] { "1", "8", "Eng", "", "2", "0" }, new[] { upgrade["ca"], upgrade["in"], upgrade["px1"], upgrade["px2"], upgrade["px6"], upgrade["px10"] });
			Assert.Equal(new[] { "14", "Win", "Track 2 AI 1", "41250", "1" }, new[] { gameOver["in"], gameOver["px1"], gameOver["px2"], gameOver["px6"], gameOver["px10"] });
			Assert.Equal(SessionHandler.clientId, gameOver["us"]);
		}

		[Fact]
		public void PushRegistrationSendsTheDevicesToken()
		{
			NotificationsService tokens = Service<NotificationsService>();
			string token = null;
			// The token is captured from the event so it can be compared with what the service
			// stored under this device's identifier.
			Notifications.OnNewToken += t => token = t;
			GameSettings.Init();
			Notifications.instance.Init();
			RunUntil(() => tokens.tokens.Count == 1);
			Assert.Equal(token, tokens.tokens[SessionHandler.GetDeviceIdentifier()]);
		}

		// Rules the alerts, fuel, wallet and shadow setting rest on.

		[Fact]
		public void AlertsLackingCriteriaOrButtonsAreSkippedAndAPositionedAlertKeepsItsOwnDefinition()
		{
			// Throttling is turned off. Two definitions are inserted ahead of the gift: one with
			// no criteria and one with no buttons. The gift still being the alert shown proves
			// both are passed over.
			Launch(AlertSettings.Replace(@"""timeBetweenAlerts"": 60", @"""timeBetweenAlerts"": 0").Replace(@"""alertDefinitions"": [", @"""alertDefinitions"": [
				{""name"": ""noCriteria"", ""type"": ""internal"", ""priority"": 0, ""buttons"": [{""text"": ""OK""}]},
				{""name"": ""noButtons"", ""type"": ""BlueBox"", ""priority"": 0, ""criteria"": {""type"": ""AiProgressCriteria"", ""AIProgress"": 1, ""operator"": "">=""}},"));
			PlayerPrefs.SetInt(PlayerPrefsStrings.AiLevelUnlockedOnTrack[0], 1);
			AlertsJH.TryTriggerAlert("CarSelectScreenOpened");
			RunUntil(() => Open<AlertPopup>() != null && Open<AlertPopup>().gameObject.activeSelf);
			Assert.Equal("A gift", Open<AlertPopup>().titleText.text);
			Touch(Open<AlertPopup>().noBtn);
			Assert.Null(Open<AlertPopup>());

			AlertGroupDefinition gift = new AlertGroupDefinition();
			// GetAlert fills the group passed by ref with the CarSelectScreenOpened group from the
			// settings.
			GameSettings.instance.definition.GetAlert(ref gift, "CarSelectScreenOpened");
			GameObject placed = new GameObject("PositionedAlert");
			// The object stays inactive while useJSON and the definition are set, so they are
			// already in place when activation runs the component's startup.
			placed.SetActive(false);
			PositionedAlert alert = placed.AddComponent<PositionedAlert>();
			alert.useJSON = false; // the definition is set on the component, as in a scene
			alert.definition = gift;
			placed.SetActive(true);
			RunUntil(() => Open<AlertPopup>() != null && Open<AlertPopup>().gameObject.activeSelf);
		}

		[Fact]
		public void FuelRefillsOnceForTheTimeSinceTheLastRefillAndNotForTimeSpentFull()
		{
			GameSettings.Init();
			TimeAndDateFuelManager refill = new GameObject("TimeAndDateFuelManager").AddComponent<TimeAndDateFuelManager>();
			FuelManager fuel = FuelManager.instance;
			// The result is a moment s seconds ago, written as DateTime.ToBinary in text, which is
			// the form these PlayerPrefs keys are read in.
			Func<int, string> ago = s => DateTime.Now.AddSeconds(-s).ToBinary().ToString();
			// A first step lets the manager start before the last-refill time is back-dated.
			Engine.Step();
			PlayerPrefs.SetString(PlayerPrefsStrings.LastTimeFuelWasAdded, ago(75));
			Engine.Step();
			Assert.Equal(7, fuel.playersTotal); // not one for the 15 s past the minute

			fuel.RequestExpendableSpend(7);
			refill.SendMessage("OnApplicationFocus", false);
			// Focus is lost and then regained with both the closing time and the last refill 30 s
			// back; the result shows those 30 s are counted once, not once per timestamp.
			PlayerPrefs.SetString(PlayerPrefsStrings.LastTimeAppWasClosed, ago(30)); // 30 s away
			PlayerPrefs.SetString(PlayerPrefsStrings.LastTimeFuelWasAdded, ago(30));
			refill.SendMessage("OnApplicationFocus", true);
			Engine.Step();
			Assert.Equal(3, fuel.playersTotal); // the time away counted once

			fuel.AddExpendables(10);
			PlayerPrefs.SetString(PlayerPrefsStrings.LastTimeFuelWasAdded, ago(60)); // full for a minute
			Engine.Step();
			fuel.RequestExpendableSpend(1);
			Engine.Step();
			// After the spend the total is 9, so the minute logged while full added nothing once a
			// unit was used.
			Assert.Equal(9, fuel.playersTotal);
		}

		[Fact]
		public void APlainExpendablesWalletAddsAndSpends()
		{
			// The wallet is a plain object with no engine or PlayerPrefs involved.
			ExpendablesManager wallet = new ExpendablesManager();
			wallet.AddExpendables(5);
			// A spend larger than the balance is refused and leaves the 5 in place, so the
			// following spend of 5 succeeds.
			Assert.False(wallet.RequestExpendableSpend(6));
			Assert.True(wallet.RequestExpendableSpend(5));
			Assert.Equal(0, wallet.playersTotal);
		}

		[Fact]
		public void ShadowsTurnedOffOnAdviceStayOffInTheNextRace()
		{
			Shadow();
			Touch(SlowTrack().turnOffShadows);
			// Destroying the car's projector stands in for leaving the race. The new one starting
			// disabled shows that the choice carries over.
			UnityEngine.Object.Destroy(GameObject.Find("Blob Shadow Projector"));
			Engine.Step();
			CarShadowProjector next = Shadow();
			Engine.Step();
			Assert.False(next.projector.enabled);
		}
	}
}
