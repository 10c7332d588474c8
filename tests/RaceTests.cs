using System;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

namespace Tests
{
	// Jobs 12-19: track select, AI and online challenges, the race from countdown to results, rewards, ghosts, tutorials and fuel.
	public class RaceTests : GameTest
	{
		public RaceTests()
		{
			PlayerPrefsStrings.SetStrings();
			PlayerPrefs.SetInt(PlayerPrefsStrings.UnlockedTrack[0], 1);
			PlayerPrefs.SetInt(PlayerPrefsStrings.AiLevelUnlockedOnTrack[0], 0);
			PlayerPrefs.SetInt(PlayerPrefsStrings.UnlockedCar[0], 1);
			new GameObject("AlertsJH").AddComponent<AlertsJH>();
			GameSettings.Init();
		}

		static void RunUntil(Func<bool> done, double seconds = 10)
		{
			Stopwatch clock = Stopwatch.StartNew();
			while (!done() && clock.Elapsed.TotalSeconds < seconds) { Engine.Step(); Thread.Sleep(1); }
			Assert.True(done());
		}

		static T Open<T>() where T : Window { return WindowManager.defaultManager == null ? null : WindowManager.defaultManager.getWindowOfType<T>(); }

		static TrackSelectOpponentHandler TrackSelect()
		{
			Application.LoadLevel("TrackSelectWindow");
			TrackSelectGuiManager gui = UnityEngine.Object.FindObjectOfType<TrackSelectGuiManager>();
			gui.lockImages = new[] { new GameObject("lock1"), new GameObject("lock2"), new GameObject("lock3") };
			gui.tickImages = new[] { new GameObject("tick1"), new GameObject("tick2"), new GameObject("tick3") };
			Engine.RunSeconds(1f);
			return UnityEngine.Object.FindObjectOfType<TrackSelectOpponentHandler>();
		}

		// The track scene that HudWindow asks for (scenes are not written): its TrackWindow with the script prefabs of
		// TrackWindow.json, the two spawn points, the countdown, the finish line and the fail volume.
		static TrackWindow BuildTrack()
		{
			RunUntil(() => UnityEngine.Object.FindObjectOfType<HudWindow>() != null);
			TrackWindow prefab = ((GameObject)Resources.Load("TrackWindow")).GetComponent<TrackWindow>();
			// A script prefab holds its script alone (TrackWindow hands each its references): the stand-in's wiring gave
			// their reference fields children carrying parts of cars and even a TrackWindow of their own.
			foreach (FieldInfo f in typeof(TrackWindow).GetFields())
				if (f.Name.EndsWith("_Prefab") && f.GetValue(prefab) is GameObject p)
					foreach (Transform child in p.transform)
						if (child.name != "TransformPositionsForCamera" && child.GetComponentsInChildren<MonoBehaviour>(true).Length > 0) UnityEngine.Object.DestroyImmediate(child.gameObject);
			TrackWindow track = ((GameObject)UnityEngine.Object.Instantiate(prefab.gameObject)).GetComponent<TrackWindow>();
			Application.LoadLevelAdditive("CountdownOnText");
			GameObject.Find("CountdownOnText").AddComponent<Animation>();
			new GameObject("PosPeugeot") { tag = "PlayerCarSpawn" };
			new GameObject("OpponentCarSpawn") { tag = "OpponentCarSpawn" };
			Trigger<FinishLineTrigger>("FinishLineTrigger");
			Trigger<DeathTrigger>("DeathTrigger");
			return track;
		}

		static GameObject Trigger<T>(string name) where T : Component
		{
			GameObject go = new GameObject(name);
			go.AddComponent<BoxCollider>().isTrigger = true;
			go.AddComponent<T>();
			return go;
		}

		[Fact]
		public void AnAiRaceRunsFromCountdownToResults()
		{
			TrackSelect().LoadAiGhost(0);
			TrackWindow track = BuildTrack();
			RunUntil(() => Timer.instance != null && Timer.instance.racing);
			GameObject.Find("FinishLineTrigger").SendMessage("OnTriggerEnter", GameObject.Find("PlayersCar/Body").GetComponent<Collider>());
			RunUntil(() => Open<GameOverWindow>() != null);
			Engine.RunSeconds(2f);
		}
	}
}
