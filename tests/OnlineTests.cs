using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Services;
using UnityEngine;
using Xunit;
using ZenroRa;

namespace Tests
{
	public class OnlineTests : GameTest
	{
		readonly ServiceHost host = ServiceHost.Start();

		public OnlineTests() { Engine.ServicesUrl = host.BaseUrl; }

		public override void Dispose() { base.Dispose(); host.Dispose(); }

		static void RunUntil(Func<bool> done)
		{
			Stopwatch clock = Stopwatch.StartNew();
			while (!done() && clock.Elapsed.TotalSeconds < 10) { Engine.Step(); Thread.Sleep(2); }
			Assert.True(done());
		}

		void Launch()
		{
			Application.LoadLevel("MainMenuWindow");
			new GameObject("Startup").AddComponent<Startup>();
			GameObject cam = new GameObject("Main Camera") { tag = "MainCamera" };
			cam.transform.position = new Vector3(0f, 0f, -10f);
			cam.AddComponent<Camera>().orthographic = true;
			cam.AddComponent<GlobalCameraInputHandler>();
			Engine.RunFrames(5);
		}

		static void Dump(Transform t, string indent, Camera cam)
		{
			Vector3 s = cam.WorldToScreenPoint(t.position);
			Console.WriteLine(indent + t.name + (t.gameObject.activeSelf ? "" : " (off)") + " L" + t.gameObject.layer + " w" + t.position + " s(" + s.x + "," + s.y + ") " + string.Join(",", t.GetComponents<Component>().Select(c => c.GetType().Name)));
			foreach (Transform c in t) Dump(c, indent + "  ", cam);
		}

		[Fact]
		public void Explore()
		{
			Launch();
			Vector3 at = Camera.main.WorldToScreenPoint(GameObject.Find("playBtn").GetComponent<Collider>().bounds.center);
			Input.SimulateMouse(at, true); Engine.Step(); Input.SimulateMouse(at, false); Engine.Step();
			Engine.RunSeconds(2);
			Dump(GameObject.Find("CoinsAndLevelWindow").transform, "", Camera.main);
			Console.WriteLine(Screen.width + "x" + Screen.height + " cam " + DallenexOverlay.instance.camera.transform.position);
		}
	}
}
