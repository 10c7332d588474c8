using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace Tests
{
	public class EngagementTests : GameTest
	{
		readonly ITestOutputHelper output;
		public EngagementTests(ITestOutputHelper output) { this.output = output; }

		static T Open<T>() where T : Window { return WindowManager.defaultManager.getWindowOfType<T>(); }
		static void Press(InputElement button) { button.RaiseInputAction(InputElement.InputAction.DOWN, null); button.RaiseInputAction(InputElement.InputAction.UP, null); Engine.Step(); }
		void Dump() { output.WriteLine(string.Join(", ", WindowManager.defaultManager.windows.Select(w => w.GetType().Name)) + " ts=" + Time.timeScale + " paused=" + MainLevelManager.gamePaused); }

		[Fact]
		public void Scratch4()
		{
			using (Services.ServiceHost host = Services.ServiceHost.Start())
			{
				Engine.ServicesUrl = host.BaseUrl;
				GameSettings.Init();
				PlayerPrefsStrings.SetStrings();
				TrackReferences.TrackEnum track0 = TrackReferences.trackTypeList[0].trackEnum;
				string key = TrackReferences.trackTypeList[0].TrackKey() + "-" + StartingCarValues.instance.definitions[0].nameOfCar;
				Top24HourTimesManager.RetreiveTopTimesDataItem(track0, "Racer", key, "12.345", "150.000");
				var svc = host.Service<Services.TopTimesService>();
				var sw = System.Diagnostics.Stopwatch.StartNew();
				while (!svc.boards.ContainsKey(key) && sw.Elapsed.TotalSeconds < 10) { Engine.Step(); System.Threading.Thread.Sleep(2); }
				Engine.RunFrames(10);
				output.WriteLine(key + " " + string.Join(",", svc.boards.Keys.Take(3)));
				Application.LoadLevel("TrackSelectWindow");
				Engine.RunFrames(3);
				ScrollingText ticker = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("ScrollingText"))).GetComponent<ScrollingText>();
				sw.Restart();
				while (sw.Elapsed.TotalSeconds < 3) { Engine.Step(); System.Threading.Thread.Sleep(2); }
				output.WriteLine(ticker.textMesh.text + " | " + StaticGlobalManager.timeNeededToSubmit24HourScore);
				Press(ticker.btn);
			}
		}

		[Fact]
		public void Scratch2()
		{
			GameSettings.Init();
			PlayerPrefsStrings.SetStrings();
			new GameObject("WindowManager").AddComponent<WindowManager>();
			GameObject track = new GameObject("Track0");
			track.SetActive(false);
			WindowManager.defaultManager.openWindow(track.AddComponent<TrackWindow>());
			GameObject shadow = new GameObject("Blob Shadow Projector");
			CarShadowProjector csp = shadow.AddComponent<CarShadowProjector>();
			csp.projector = shadow.AddComponent<Projector>();
			FpsCounter fps = new GameObject("FpsCounter").AddComponent<FpsCounter>();
			for (int i = 0; i < 30; i++) { Engine.Step(0.2f); }
			Dump();
			output.WriteLine("fps " + fps.smoothFPS + " adv " + PlayerPrefs.GetInt(PlayerPrefsStrings.AdvisedToTurnOffShadows) + " proj " + csp.projector.enabled);
			TurnShadowsOffPopup p = Open<TurnShadowsOffPopup>();
			Press(p.turnOffShadows);
			Engine.RunFrames(5);
			Dump();
			output.WriteLine("fps " + fps.smoothFPS + " adv " + PlayerPrefs.GetInt(PlayerPrefsStrings.AdvisedToTurnOffShadows) + " proj " + csp.projector.enabled);
		}

		[Fact]
		public void Scratch3()
		{
			GameSettings.Init();
			PlayerPrefsStrings.SetStrings();
			CoinsManager.instance.AddExpendables(100000);
			Application.LoadLevel("CarSelectWindow");
			Engine.RunSeconds(2);
			Dump();
			HelperPopupWindow w = Open<HelperPopupWindow>();
			output.WriteLine(w.bodyText.text);
			Press(((HelperPopupButtonListener)UnityEngine.Object.FindObjectOfType(typeof(HelperPopupButtonListener))).close);
			Engine.RunSeconds(1);
			Dump();
			Application.LoadLevel("CarSelectWindow");
			Engine.RunSeconds(2);
			Dump();
		}

		[Fact]
		public void Scratch()
		{
			StaticGlobalManager.trackNumber = 0;
			StaticGlobalManager.aiOpponentBeingChallenged = 0;
			GameSettings.Init();
			Application.LoadLevel("HudWindow");
			Engine.RunFrames(3);
			HudWindow hud = (HudWindow)UnityEngine.Object.FindObjectOfType(typeof(HudWindow));
			WindowManager.defaultManager.openWindow(hud);
			Dump();
			Press(hud.topLeftButton);
			Engine.RunFrames(5);
			Dump();
			PauseMenuButtonListener l = (PauseMenuButtonListener)UnityEngine.Object.FindObjectOfType(typeof(PauseMenuButtonListener));
			Press(l.close);
			Engine.RunFrames(5);
			Dump();
			Press(hud.topLeftButton);
			Engine.RunFrames(5);
			l = (PauseMenuButtonListener)UnityEngine.Object.FindObjectOfType(typeof(PauseMenuButtonListener));
			Press(l.restartBtn);
			Engine.RunFrames(10);
			Dump();
			hud = (HudWindow)UnityEngine.Object.FindObjectOfType(typeof(HudWindow));
			WindowManager.defaultManager.openWindow(hud);
			Press(hud.topLeftButton);
			Engine.RunFrames(5);
			l = (PauseMenuButtonListener)UnityEngine.Object.FindObjectOfType(typeof(PauseMenuButtonListener));
			Press(l.mainMenuBtn);
			Engine.RunFrames(10);
			Dump();
			output.WriteLine(Application.loadedLevelName);
		}
	}
}
