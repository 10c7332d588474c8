// The host's part (no Unity API): boots the game on the engine stand-in, with stubs/Services in-process on
// a free loopback port, and plays it from commands on standard input:
//   tap NAME   a press and a release on the object NAME, fed as a touch through the game's camera input
//   type TEXT  typed text (Input.inputString, the open on-screen keyboard); \b is Backspace, \n Enter
//   answer B   presses the button B of the open device alert (Etcetera)
//   wait S     runs S seconds of frames
//   show       the open windows and the texts on screen
//   quit       ends (so does the end of input or Application.Quit)
// Frames run at a fixed 0.02 s step, paced in real time (the web requests are real), only while a command
// asks for them. The game's log goes to standard output. The services keep their data in the file GAME_SERVICES_FILE
// (services.json beside the player when unset), as PlayerPrefs are kept in GAME_PLAYERPREFS.
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;

static class Program
{
	const float FrameTime = 0.02f;

	static void Main()
	{
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		using Services.ServiceHost services = Services.ServiceHost.Start(Environment.GetEnvironmentVariable("GAME_SERVICES_FILE") ?? Path.Combine(AppContext.BaseDirectory, "services.json"));
		Engine.ServicesUrl = services.BaseUrl;
		Engine.PlayerPrefsFile ??= Path.Combine(AppContext.BaseDirectory, "playerprefs.json");

		// The first scene: the main menu window and, beside it, the start, the test build's expiry check, the fuel clock
		// and the camera.
		Application.LoadLevel("MainMenuWindow");
		new GameObject("Startup").AddComponent<Startup>();
		new GameObject("DateTimeChecker").AddComponent<DateTimeChecker>();
		new GameObject("TimeAndDateFuelManager").AddComponent<TimeAndDateFuelManager>();
		GameObject cameraGo = new GameObject("Main Camera") { tag = "MainCamera" };
		cameraGo.transform.position = new Vector3(0f, 0f, -10f);
		cameraGo.AddComponent<Camera>().orthographic = true;
		cameraGo.AddComponent<GlobalCameraInputHandler>();
		UnityEngine.Object.DontDestroyOnLoad(cameraGo); // the windows' camera, there after every full level load

		string line;
		bool running = Run(1f);
		while (running && (line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			int space = line.IndexOf(' ');
			string command = space < 0 ? line : line.Substring(0, space), argument = space < 0 ? "" : line.Substring(space + 1).Trim();
			switch (command)
			{
				case "": break;
				case "tap": running = Tap(argument); break;
				case "type": Input.SimulateString(argument.Replace("\\b", "\b").Replace("\\n", "\n")); running = Run(FrameTime); break;
				case "answer":
					if (!EtceteraAndroidManager.SimulateAlertButton(argument)) Console.WriteLine("> answer: no open device alert with the button " + argument);
					running = Run(FrameTime);
					break;
				case "wait":
					float seconds;
					if (float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) running = Run(seconds);
					else Console.WriteLine("> wait: not a number of seconds: " + argument);
					break;
				case "show": Show(); break;
				case "quit": running = false; break;
				default: Console.WriteLine("> unknown command: " + command + " (tap NAME, type TEXT, answer BUTTON, wait SECONDS, show, quit)"); break;
			}
		}
		Engine.SendToAll("OnApplicationQuit");
		PlayerPrefs.Save();
	}

	// Frames covering the seconds, paced in real time; false once the game has asked to quit.
	static bool Run(float seconds)
	{
		Stopwatch clock = Stopwatch.StartNew();
		int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
		for (int i = 0; i < frames && !Application.quitRequested; i++)
		{
			Engine.Step(FrameTime);
			int ahead = (int)((i + 1) * FrameTime * 1000 - clock.ElapsedMilliseconds);
			if (ahead > 0) Thread.Sleep(ahead);
		}
		return !Application.quitRequested;
	}

	// A press and a release at the screen point of the object's collider centre, as the camera that
	// handles its layer sees it.
	static bool Tap(string name)
	{
		// a button before another object of the same name (a swatch's sprite, say)
		InputElement button = ((InputElement[])UnityEngine.Object.FindObjectsOfType(typeof(InputElement))).FirstOrDefault(e => e.name == name);
		GameObject target = button != null ? button.gameObject : GameObject.Find(name);
		if (target == null) { Console.WriteLine("> tap: no active object " + name); return true; }
		Collider collider = target.GetComponent<Collider>() ?? target.GetComponentInChildren<Collider>();
		if (collider == null) Console.WriteLine("> tap: " + name + " has no collider: a touch cannot hit it");
		Camera camera = Camera.allCameras.FirstOrDefault(c => c.GetComponent<CameraInputHandler>() != null && c.GetComponent<CameraInputHandler>().enabled && (c.cullingMask & (1 << target.layer)) != 0) ?? Camera.main;
		if (camera == null) { Console.WriteLine("> tap: no camera sees " + name); return true; }
		Vector3 point = camera.WorldToScreenPoint(collider != null ? collider.bounds.center : target.transform.position);
		Console.WriteLine("> tap " + name + " at (" + point.x.ToString("0") + ", " + point.y.ToString("0") + ")");
		Input.SimulateMouse(point, true);
		if (!Run(FrameTime)) return false;
		Input.SimulateMouse(point, false);
		return Run(FrameTime);
	}

	static void Show()
	{
		WindowManager manager = WindowManager.defaultManager;
		Console.WriteLine("> windows: " + (manager == null ? "" : string.Join(", ", manager.windows.Where(w => w != null).Select(w => w.GetType().Name))));
		foreach (Component c in UnityEngine.Object.FindObjectsOfType(typeof(Component)))
		{
			string text = c is tk2dTextMesh ? ((tk2dTextMesh)c).text : c is TextMesh ? ((TextMesh)c).text : c is GUIText ? ((GUIText)c).text : null;
			if (!string.IsNullOrEmpty(text) && c.gameObject.activeInHierarchy) Console.WriteLine(">   " + c.gameObject.name + ": " + text);
		}
	}
}
