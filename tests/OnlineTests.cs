/*
 * Drives the online overlay and client end to end. Each test starts its own ServiceHost, points
 * Engine.ServicesUrl at it and registers a handler for the game service host. That handler logs
 * each request's command name and has an OnlineApi answer it. Tests seed the OnlineApi's users and
 * ghosts directly and inspect them afterwards. Helpers launch the first scene, open the overlay,
 * find the one view left after its slides, and tap or type through simulated input. Most tests
 * therefore read as player actions followed by checks on alerts, view types, client state and
 * counts of commands sent.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Services;
using UnityEngine;
using Xunit;
using ZenroRa;
using Object = UnityEngine.Object;

namespace Tests
{
	// The Dallenex overlay and the ZenroRa client against the online service stand-in, played
	// through taps on the overlay's buttons (its camera's input handler) and text typed into its fields.
	public class OnlineTests : GameTest
	{
		/// <summary>
		/// xUnit builds a new instance for each test, so each test gets a fresh host. Dispose stops
		/// it after the base teardown.
		/// </summary>
		readonly ServiceHost host = ServiceHost.Start();
		readonly OnlineApi api;
		/// <summary>
		/// Command names in arrival order. The handler appends to this list and Sent counts from
		/// it, and both take the same lock on the list.
		/// </summary>
		readonly List<string> commands = new List<string>();
		/// <summary>
		/// Version text written into each answer's apiVersion field. It starts equal to
		/// OnlineApi.ApiVersion, so answers pass through unchanged until a test changes it, as the
		/// error-view test does with 2.0.0.
		/// </summary>
		string apiVersion = OnlineApi.ApiVersion;

		public OnlineTests()
		{
			// Points the game's service address at this test's host before any test launches the
			// client.
			Engine.ServicesUrl = host.BaseUrl;
			api = host.Service<OnlineApi>();
			// the board's, the ranks' and the top times' caches live in static fields across tests: start each test without them
			((TTLCollection<LeaderboardRequestResult>)typeof(DallenexOverlayLeaderboardView).GetField("cache", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).RemoveAll();
			((TTLCollection<DefaultedPlayerPrefInt>)typeof(DallenexRankDisplay).GetField("cache", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).RemoveAll();
			((TTLCollection<TopTimesDataItem>)typeof(Top24HourTimesManager).GetField("dataCache", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).RemoveAll();
			// Each request to this host is logged by its cmd parameter, answered by the api, and
			// then has its version text rewritten before it is returned.
			host.Register("api.gameservice.example", r =>
			{
				lock (commands) commands.Add(r["cmd"]);
				ServiceResponse answer = api.Handle(r);
				// Replace only matches the exact serialized text "apiVersion":"<version>" with no
				// whitespace. While apiVersion equals OnlineApi.ApiVersion, the body comes out
				// identical.
				answer.Body = answer.Body.Replace("\"apiVersion\":\"" + OnlineApi.ApiVersion + "\"", "\"apiVersion\":\"" + apiVersion + "\"");
				return answer;
			});
		}

		/// <summary>
		/// The base teardown runs first, then the host is stopped.
		/// </summary>
		public override void Dispose() { base.Dispose(); host.Dispose(); }

		static DallenexClientAPI Client { get { return DallenexClientAPI.instance; } }
		static DallenexOverlay Overlay { get { return DallenexOverlay.instance; } }
		/// <summary>
		/// Counts how often a command was requested since the constructor, for example 2 for
		/// score.leaderboard after two leaderboard pages are fetched.
		/// </summary>
		int Sent(string cmd) { lock (commands) return commands.Count(c => c == cmd); }

		// The first scene as the player builds it, until the client's first ping is answered.
		void Launch()
		{
			Application.LoadLevel("MainMenuWindow");
			new GameObject("Startup").AddComponent<Startup>();
			WorldCamera();
			bool ready = false;
			// Waits on the client's init event rather than a fixed time. The handler only sets
			// this local flag, which RunUntil polls.
			DallenexClientAPI.OnClientInit += () => ready = true;
			RunUntil(() => ready);
		}

		/// <summary>
		/// Adds a user straight to the api's list. Ids run as count + 1, so the first seeded user
		/// is 1. The password is the secret1 that the log-in test types. exp, score and facebookID
		/// are optional, so leaderboard and Facebook tests set only what they need.
		/// </summary>
		OnlineApi.User Seed(string name, int exp = 1, float? score = null, string facebookID = null)
		{
			OnlineApi.User user = new OnlineApi.User { id = api.users.Count + 1, username = name, password = "secret1", email = name + "@example.com", exp = exp, score = score, facebookID = facebookID };
			api.users.Add(user);
			return user;
		}

		void SignUp(string name)
		{
			bool done = false;
			// Registers through the client API rather than the overlay, with opt-in true and age
			// 20. The wait ends on the callback, whatever the result.
			Client.Register(name, "secret1", name + "@example.com", true, 20, (q, r, s) => done = true);
			RunUntil(() => done);
		}

		// Opens the overlay as the top bar's online button does; views slide in within half a second.
		static void OpenOverlay()
		{
			OpenDallenexLoginPage.ChangeDallenexOverlayState(true);
			Engine.RunSeconds(1);
		}

		// The one view on show once the slides have ended.
		static T Shown<T>() where T : BaseDallenexView
		{
			// After a second for slides to end, exactly one BaseDallenexView must exist, and it
			// must be of type T. A view still leaving, or a second one entering, fails the Single
			// assertion.
			Engine.RunSeconds(1);
			Object[] views = Object.FindObjectsOfType(typeof(BaseDallenexView));
			Assert.Equal(typeof(T), Assert.Single(views).GetType());
			return (T)views[0];
		}

		// A press and a release on the element's collider, as the overlay camera sees it.
		static void Tap(Component target)
		{
			// Projects the centre of the first collider found on the target or its children
			// through the overlay camera. The press and the release each get their own frame so
			// the input handler sees both.
			Vector3 at = Overlay.camera.WorldToScreenPoint(target.GetComponentInChildren<Collider>().bounds.center);
			Input.SimulateMouse(at, true);
			Engine.Step();
			Input.SimulateMouse(at, false);
			Engine.Step();
		}

		/// <summary>
		/// Finds a menu button by the view's type name plus Button, for example
		/// DallenexOverlayAccountViewButton. The log-in and account tests look up the same names to
		/// see which menu buttons exist.
		/// </summary>
		static void MenuTap<T>() { Tap(GameObject.Find(typeof(T).Name + "Button").transform); }

		// A tap on the field opens its keyboard; the text is typed on the next frame.
		static void Type(DallenexUITextField field, string text)
		{
			Tap(field);
			// Text goes through the simulated string input, so the tests below use \b to delete a
			// character and \n to submit a form.
			Input.SimulateString(text);
			Engine.Step();
		}

		static string[] Alerts()
		{
			// The text of every alert that exists. Tests compare it with a one-element array or
			// use Contains.
			return Object.FindObjectsOfType(typeof(DallenexAlert)).Select(a => ((DallenexAlert)a).text.text).ToArray();
		}

		/// <summary>
		/// One text per live component of type T, read through the selector, such as each
		/// leaderboard label's username. The paging tests count the array's length.
		/// </summary>
		static string[] Texts<T>(Func<T, tk2dTextMesh> text) where T : Component
		{
			return Object.FindObjectsOfType(typeof(T)).Select(c => text((T)c).text).ToArray();
		}

		// The game's default extension refuses guests and Facebook; the overlay's own default allows both.
		sealed class PlainExtension : DallenexExtension
		{
			public override void GhostComplete(Ghost ghost, bool didWin) { }
			/// <summary>
			/// Fixed rewards and empty play and complete hooks. The tests that swap this in never
			/// start a ghost or a PvP match through it.
			/// </summary>
			public override string GhostReward(Ghost ghost) { return "100"; }
			public override string PvPReward(PvP pvp) { return "100"; }
			public override void PlayGhost(Ghost ghost) { }
			public override void PlayPvP(PvP pvp) { }
			public override void PvPComplete(PvP pvp, bool didWin) { }
		}

		[Fact]
		public void LogInAlertsOnAnEmptyFieldAndAWrongPasswordThenSignsIn()
		{
			Seed("racer");
			Launch();
			OpenOverlay();
			Tap(Shown<DallenexOverlayWelcomeView>().loginButton);
			DallenexOverlayLoginView login = Shown<DallenexOverlayLoginView>();
			Tap(login.submitButton);
			// The empty-username alert appears straight after the tap, with no wait.
			Assert.Equal(new[] { "Enter your username" }, Alerts());
			Type(login.username, "racer");
			Type(login.password, "wrong12");
			Tap(login.submitButton);
			// The wrong password is only known from the service's answer, so the test waits for
			// its alert.
			RunUntil(() => Alerts().Contains("Wrong password"));
			Assert.False(Client.isLoggedIn);
			// Seven backspaces clear the seven characters of wrong12 before the right password is
			// typed.
			Type(login.password, new string('\b', 7) + "secret1");
			Tap(login.submitButton);
			RunUntil(() => Client.isLoggedIn);
			Assert.Equal("racer", Client.userManager.localUser.username);
			Shown<DallenexOverlayChallengeView>();
			// Once signed in, the menu loses its welcome button and gains the leaderboard button.
			Assert.Null(GameObject.Find("DallenexOverlayWelcomeViewButton"));
			Assert.NotNull(GameObject.Find("DallenexOverlayLeaderboardViewButton"));
		}

		[Fact]
		public void RegisterRefusesUnderThirteensAndSignsUpAnAdult()
		{
			Launch();
			List<DallenexClientAPI.LoginChangeState> changes = new List<DallenexClientAPI.LoginChangeState>();
			// The listener is added after Launch, so it records only the changes from this
			// registration.
			DallenexClientAPI.OnUserLoginStateChange += (change, user) => changes.Add(change);
			OpenOverlay();
			Tap(Shown<DallenexOverlayWelcomeView>().registerButton);
			DallenexOverlayRegisterView register = Shown<DallenexOverlayRegisterView>();
			Type(register.username, "newbie");
			Type(register.email, "newbie@example.com");
			Type(register.password, "secret1");
			Type(register.age, "12");
			Tap(register.submitButton);
			// The under-13 refusal shows on the same frame as the tap.
			Assert.Equal(new[] { "I'm sorry, you can't register\nif you are under 13." }, Alerts());
			// The two backspaces remove the refused 12, so the stored age is 25.
			Type(register.age, "\b\b25\n"); // corrected, and Enter submits the form
			RunUntil(() => Client.isLoggedIn);
			OnlineApi.User created = Assert.Single(api.users);
			Assert.Equal(("newbie", "secret1", "newbie@example.com", 25, true), (created.username, created.password, created.email, created.age, created.optIn));
			Assert.Equal(new[] { DallenexClientAPI.LoginChangeState.LOGGED_IN, DallenexClientAPI.LoginChangeState.REGISTERED }, changes);
			Shown<DallenexOverlayChallengeView>();
		}

		[Fact]
		public void AGuestAccountIsOfferedWhereGuestsAreAllowedAndCanRegisterLater()
		{
			Launch();
			OpenOverlay();
			Assert.False(Shown<DallenexOverlayWelcomeView>().guestButton.gameObject.activeInHierarchy); // this game allows no guests
			Overlay.extension = new PlainExtension();
			// The welcome view is shown again so it is rebuilt under the new extension.
			Overlay.ShowView<DallenexOverlayWelcomeView>(true);
			Tap(Shown<DallenexOverlayWelcomeView>().guestButton);
			RunUntil(() => Client.isLoggedIn);
			Assert.True(Client.userManager.localUser.isGuest());
			Shown<DallenexOverlayChallengeView>();
			MenuTap<DallenexOverlayAccountView>();
			DallenexOverlayAccountView account = Shown<DallenexOverlayAccountView>();
			// The account view shows the name the guest account was given: Guest1 for the first
			// guest here.
			Assert.Equal("Guest1", account.usernameText.text);
			Tap(account.registerButton);
			Shown<DallenexOverlayRegisterView>();
		}

		[Fact]
		public void ForgottenPasswordAsksForAnEmailAndSendsTheReminder()
		{
			Seed("racer");
			Launch();
			OpenOverlay();
			Tap(Shown<DallenexOverlayWelcomeView>().loginButton);
			Tap(Shown<DallenexOverlayLoginView>().forgottenPasswordButton);
			DallenexOverlayForgottenPasswordView forgotten = Shown<DallenexOverlayForgottenPasswordView>();
			Tap(forgotten.submitButton);
			Assert.Equal(new[] { "Enter your email" }, Alerts());
			Type(forgotten.email, "racer@example.com");
			Tap(forgotten.submitButton);
			RunUntil(() => Alerts().Contains("Email sent!"));
			// The total count is one, so the empty submit earlier sent no request.
			Assert.Equal(1, Sent("user.password.forgotten"));
			Tap(forgotten.loginButton);
			Shown<DallenexOverlayLoginView>();
		}

		[Fact]
		public void TheAccountViewShowsTheUserAndLogsOut()
		{
			Launch();
			SignUp("racer");
			OpenOverlay();
			Shown<DallenexOverlayChallengeView>();
			MenuTap<DallenexOverlayAccountView>();
			DallenexOverlayAccountView account = Shown<DallenexOverlayAccountView>();
			Assert.Equal("racer", account.usernameText.text);
			// Register is hidden for a full account. The guest test, by contrast, taps it.
			Assert.False(account.registerButton.gameObject.activeSelf);
			Tap(account.logoutButton);
			// Log-out takes effect at once, with no frame run between the tap and this check.
			Assert.False(Client.isLoggedIn);
			Shown<DallenexOverlayWelcomeView>();
			Assert.NotNull(GameObject.Find("DallenexOverlayWelcomeViewButton"));
			Assert.Null(GameObject.Find("DallenexOverlayAccountViewButton"));
		}

		// A signed-in racer's world leaderboard over that many seeded players, its first page of 25 shown.
		DallenexOverlayLeaderboardView FirstPageOfBoard(int players)
		{
			// Scores 999, 998 and so on give the seeded players ranks in name order, with player1
			// first. The racer's sign-up adds one more entry, so 29 seeded players make 30 rows.
			for (int i = 1; i <= players; i++) Seed("player" + i, score: 1000 - i);
			Launch();
			SignUp("racer");
			OpenOverlay();
			MenuTap<DallenexOverlayLeaderboardView>();
			DallenexOverlayLeaderboardView board = Shown<DallenexOverlayLeaderboardView>();
			// Waits for 25 username labels, the page size, rather than for the loading text to go.
			RunUntil(() => Texts<LeaderboardLabel>(l => l.usernameText).Length == 25);
			return board;
		}

		[Fact]
		public void TheWorldLeaderboardShowsPagesOf25AndCachesThem()
		{
			DallenexOverlayLeaderboardView board = FirstPageOfBoard(29);
			Assert.Contains("player1", Texts<LeaderboardLabel>(l => l.usernameText));
			// 30 entries at 25 a page make two pages, written zero-padded as 001/002.
			Assert.Equal("Page: 001/002", board.pagination.pageText.text);
			Tap(board.pagination.nextButton);
			RunUntil(() => Texts<LeaderboardLabel>(l => l.usernameText).Length == 5); // the 29 and the new racer, whose sign-up submitted a score
			// Ranks are compared as strings. Sorting them as text gives numeric order here because
			// all five have two digits.
			Assert.Equal(new[] { "26", "27", "28", "29", "30" }, Texts<LeaderboardLabel>(l => l.rankText).OrderBy(r => r));
			Assert.Equal("Page: 002/002", board.pagination.pageText.text);
			Engine.RunSeconds(1);
			Tap(board.pagination.backButton);
			Engine.Step();
			Assert.Equal(25, Texts<LeaderboardLabel>(l => l.usernameText).Length);
			// Going back must be served from the cache. One frame after the tap, 25 labels are
			// there, and only two leaderboard requests were ever sent, one for each page.
			Assert.Equal(2, Sent("score.leaderboard"));
		}

		[Fact]
		public void AnOnlineWinAddsXpSubmitsTheScoreAndRanksFollow()
		{
			Seed("rival", exp: 100);
			Launch();
			SignUp("racer");
			Application.LoadLevelAdditiveAsync("CoinsAndLevelWindow");
			Engine.RunFrames(2);
			// The win adds this saved rank to the racer's exp, 1 + 26 = 27, and the service
			// receives 27 as the score too.
			JumpCarExtension.instance.opponentsRankSaved = 26;
			JumpCarExtension.instance.GhostComplete(new Ghost { id = 1 }, true);
			// users[1] is the racer, since the seeded rival holds index 0.
			RunUntil(() => api.users[1].score == 27f);
			Assert.Equal(27, Client.userManager.localUser.progress.exp);
			CoinsAndLevelGuiManager gui = CoinsAndLevelGuiManager.instance;
			Assert.Equal(new[] { "XP: 27", "3", "4" }, new[] { gui.dallenexXpText.text, gui.dallenexCurrentLevelText.text, gui.dallenexNextLevelText.text });
			// the account view shows the level, the XP to the next one and both ranks
			OpenOverlay();
			MenuTap<DallenexOverlayAccountView>();
			DallenexOverlayAccountView account = Shown<DallenexOverlayAccountView>();
			DallenexUserProgressView progress = account.GetComponentInChildren<DallenexUserProgressView>();
			DallenexRankDisplay[] ranks = account.GetComponentsInChildren<DallenexRankDisplay>();
			// The dots are the rank displays' loading text, and both must be replaced before their
			// values are read.
			RunUntil(() => ranks.All(r => !r.textMesh.text.StartsWith(".")));
			Assert.Equal(new[] { "2", "1" }, ranks.Select(r => r.textMesh.text));
			Assert.Equal(new[] { "racer", "Level 3", "need 37 xp " }, new[] { progress.username.text, progress.currentLevel.text, progress.expProgress.text });
			// There are two rank displays, and they are served by a single rank request.
			Assert.Equal(1, Sent("user.progress.rank"));
		}

		[Fact]
		public void ChallengesListGhostsNearTheRatingAndATapPlaysOne()
		{
			OnlineApi.User rival = Seed("rival", exp: 30);
			string record = File.ReadAllText(Path.Combine(Engine.ResourcesPath, "AiGhostRecord0.txt"));
			// Both ghosts come from the same record and differ only in rating, 5 against 500. The
			// list must hold only id 1, the one near the new racer's rating.
			api.ghosts.Add(new OnlineApi.Ghost { id = 1, userId = rival.id, rating = 5, track = "0", data = record, added = DateTime.UtcNow });
			api.ghosts.Add(new OnlineApi.Ghost { id = 2, userId = rival.id, rating = 500, track = "0", data = record, added = DateTime.UtcNow });
			Launch();
			SignUp("racer");
			WindowManager.defaultManager.LoadWindow<TrackSelectWindow>("TrackSelectWindow", w => { });
			RunUntil(() => WindowManager.defaultManager.getWindowOfType<TrackSelectWindow>() != null);
			Engine.RunSeconds(1);
			OpenOverlay();
			Shown<DallenexOverlayChallengeView>();
			RunUntil(() => Object.FindObjectsOfType(typeof(ChallengeLabel)).Length == 1);
			Engine.RunSeconds(1);
			ChallengeLabel label = (ChallengeLabel)Object.FindObjectOfType(typeof(ChallengeLabel));
			Assert.Equal(("rival", 1), (label.username.text, label.ghost.id));
			Tap(label);
			RunUntil(() => OpponentGhostData.instance.usingDallenex);
			// 17 s is the finish time carried in the AI record file. The race tests read the same
			// value when they load AI ghost 0.
			Assert.Equal(17f, OpponentGhostData.instance.timeFinishedRace);
			Assert.Equal("rival", JumpCarExtension.instance.opponentsUsername);
			RunUntil(() => WindowManager.defaultManager.getWindowOfType<HudWindow>() != null && WindowManager.defaultManager.getWindowOfType<TrackSelectWindow>() == null); // the race loads
		}

		[Fact]
		public void FacebookSignInIsRefusedAndTheFriendViewsOfferToConnect()
		{
			Seed("friend", score: 500, facebookID: "fb-friend");
			Launch();
			OpenOverlay();
			Overlay.extension = new PlainExtension();
			Overlay.ShowView<DallenexOverlayWelcomeView>(true);
			Tap(Shown<DallenexOverlayWelcomeView>().facebookButton);
			// The refusal alert comes on the tap itself, and no Facebook session is left open.
			Assert.Contains("Facebook connected failed..", Alerts());
			Assert.False(FacebookWrapper.IsLoggedIn());
			SignUp("racer");
			// Friends are put into the wrapper's lists directly, with no session, so the views
			// take their no-session path.
			FacebookWrapper.friends.Add(new FacebookWrapper.Friend { id = "fb-friend", name = "Friend" });
			FacebookWrapper.facebookIDList.Add("fb-friend");
			// with friends known but no Facebook session, the friend views offer to connect and ask the service nothing
			Overlay.ShowView<DallenexOverlayPvPView>();
			Assert.True(Shown<DallenexOverlayPvPView>().connectButton.activeSelf);
			Overlay.ShowView<DallenexOverlayFacebookView>();
			Assert.False(Shown<DallenexOverlayFacebookView>().loadingText.gameObject.activeSelf);
			Overlay.ShowView<DallenexOverlayFacebookLeaderboardView>();
			Tap(Shown<DallenexOverlayFacebookLeaderboardView>().facebookButton);
			Assert.Empty(Object.FindObjectsOfType(typeof(LeaderboardLabel)));
			Overlay.ShowView<DallenexOverlayGameView>();
			Shown<DallenexOverlayGameView>();
			RunUntil(() => Object.FindObjectsOfType(typeof(ThreeSlice)).Length == 1);
			// The game list still loads from the service, and it holds one entry.
			Assert.Equal("Project 1", Texts<ThreeSlice>(t => t.content.GetComponent<tk2dTextMesh>()).Single()); // the games the service knows
			// None of the three Facebook commands reached the service from any of these views.
			Assert.Equal(0, Sent("facebook.leaderboard") + Sent("facebook.ghosts") + Sent("facebook.connections"));
		}

		[Fact]
		public void AlertsQueueOneAtATime()
		{
			Launch();
			OpenOverlay();
			// Two one-second alerts. The second waits in its closed position while the first
			// slides in.
			DallenexAlert first = DallenexOverlay.ShowAlert("one", 1f), second = DallenexOverlay.ShowAlert("two", 1f);
			Vector3 closed = second.transform.position;
			Engine.RunSeconds(0.5f);
			Assert.True(first.transform.position.y < closed.y);
			Assert.Equal(closed, second.transform.position);
			Engine.RunSeconds(1.5f);
			// Unity's overloaded == reports a destroyed object as null. That is why the check
			// compares with == instead of using Assert.Null.
			Assert.True(first == null);
			Assert.True(second.transform.position.y < closed.y);
			// Clearing removes the remaining alert too, and one frame later none are left.
			DallenexOverlay.ClearAllAlerts();
			Engine.Step();
			Assert.Empty(Alerts());
		}

		[Fact]
		public void TheOverlayShowsTheServicesAdvertAndATapRunsItsAction()
		{
			RemoteAction ran = null;
			// The handler is attached before Launch, so any remote action run after that is
			// caught.
			RemoteActionManager.onRemoteAction += action => ran = action;
			Launch();
			OpenOverlay();
			RunUntil(() => GameObject.Find("DallenexAdvert") != null);
			Tap(GameObject.Find("DallenexAdvert").transform);
			Assert.Equal(("external", "market://search?q=pub:RenroRel"), (ran.type, ran.payload));
		}

		[Fact]
		public void TheErrorViewTellsOfNoConnectionAndOfAnOutdatedVersion()
		{
			Launch();
			// Offline is switched on after Launch. The client has started, and the overlay opened
			// next shows the connection error.
			Engine.Offline = true;
			OpenOverlay();
			Assert.Equal("No Connection", Shown<DallenexOverlayErrorView>().errorText.text);
			// The overlay is closed so that opening it again shows the view chosen after the
			// version check.
			OpenDallenexLoginPage.ChangeDallenexOverlayState(false);
			Engine.Offline = false;
			// From here every answer reports 2.0.0. A new session makes the client ask again, and
			// the wait ends when it has read major version 2.
			apiVersion = "2.0.0";
			Client.OnNewSession();
			RunUntil(() => Client.serverApiVersion.major == 2);
			OpenOverlay();
			Assert.Equal("Version out of date.\nPlease download the latest version.", Shown<DallenexOverlayErrorView>().errorText.text);
		}
		// Rules the online features rest on.

		[Fact]
		public void AnAnswerFromBeforeALogOutNeitherSignsBackInNorCounts()
		{
			Launch();
			SignUp("racer");
			RequestState? state = null;
			Client.HandleRequest<LeaderboardRankRequest, LeaderboardRankRequestResult>(new LeaderboardRankRequest(), (q, r, s) => state = s);
			// The log-out follows the request before any frame runs, so the answer arrives after
			// it. The answer must be reported as an error and must not sign the user back in.
			Client.Logout();
			RunUntil(() => state != null);
			Assert.Equal(RequestState.Result.ERROR, state.Value.result);
			Assert.False(Client.isLoggedIn);
		}

		[Fact]
		public void AFriendsRankWithNoFacebookSessionShowsThePlaceholderNotLoadingDots()
		{
			Launch();
			DallenexRankDisplay rank = new GameObject().AddComponent<DallenexRankDisplay>();
			rank.rankType = DallenexRankDisplay.RankType.LeaderBoardFriends;
			// After two seconds with no Facebook session, the display must read two dashes.
			Engine.RunSeconds(2);
			Assert.Equal("--", rank.textMesh.text);
		}

		[Fact]
		public void TheTopTimesTickerReadsTheServersDotDecimalTimeUnderACommaLocale()
		{
			TrackType track = TrackReferences.trackTypeList[0];
			string key = track.TrackKey() + "-" + StartingCarValues.instance.definitions[0].nameOfCar;
			// Five entries for the first track and first car, with times from 40.500 to 44.500
			// written with a dot.
			host.Service<TopTimesService>().boards[key] = Enumerable.Range(0, 5).Select(i => new TopTimesService.Entry { name = "r" + i, time = (40 + i) + ".500", at = DateTime.UtcNow }).ToList();
			GameSettings.Init();
			// German culture uses a comma as its decimal separator, so these dot times must still
			// be read correctly under it.
			CultureInfo.CurrentCulture = new CultureInfo("de-DE");
			Application.LoadLevel("TrackSelectWindow");
			RunUntil(() => Open<TrackSelectWindow>() != null);
			ScrollingText ticker = Find<ScrollingText>();
			RunUntil(() => ticker.textMesh.text.Contains("r4 44.500"));
			// 44.5 is the fifth and slowest entry, the same one the ticker wait looks for.
			Assert.Equal(44.5f, StaticGlobalManager.timeNeededToSubmit24HourScore);
		}

		[Fact]
		public void AFailedLeaderboardPageIsNotCachedInPlaceOfTheFirst()
		{
			// 30 seeded players plus the racer make two pages.
			DallenexOverlayLeaderboardView board = FirstPageOfBoard(30);
			Engine.Offline = true;
			Tap(board.pagination.nextButton);
			// The wait ends once the loading text is hidden or shows something other than
			// Loading...., meaning the failed request has been handled.
			RunUntil(() => !board.loadingText.gameObject.activeSelf || board.loadingText.text != "Loading....");
			Engine.Offline = false;
			MenuTap<DallenexOverlayLeaderboardView>(); // back online, the board opened again shows its first page
			Shown<DallenexOverlayLeaderboardView>();
			// 25 labels again: the failed second page did not take the cached first page's place.
			RunUntil(() => Texts<LeaderboardLabel>(l => l.usernameText).Length == 25);
		}
	}
}
