using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Tests
{
	// Base of every test: a fresh engine stand-in and the game's static state as it was before the first test.
	public abstract class GameTest : IDisposable
	{
		static List<(FieldInfo field, object value, object contents)> snapshot;
		static GameObject[] kept = new GameObject[0];
		static List<(FieldInfo field, Type type)> madeAgain;

		protected GameTest()
		{
			CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
			CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
			Engine.Reset(kept);
			Engine.ServicesUrl = null;
			Engine.Offline = false;
			Engine.PlayerPrefsFile = null;
			Engine.ResourcesPath = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");
			if (snapshot == null) TakeSnapshot();
			Restore();
		}

		public virtual void Dispose() { Engine.Reset(kept); }

		// Frames (with real time for the services to answer) until done, for at most 10 s.
		protected static void RunUntil(Func<bool> done)
		{
			System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
			while (!done() && clock.Elapsed.TotalSeconds < 10) { Engine.Step(); System.Threading.Thread.Sleep(2); }
			Xunit.Assert.True(done());
		}

		protected static T Open<T>() where T : Window { return WindowManager.defaultManager == null ? null : WindowManager.defaultManager.getWindowOfType<T>(); }
		protected static T Find<T>() where T : UnityEngine.Object { return (T)UnityEngine.Object.FindObjectOfType(typeof(T)); }

		// The world's camera with its touch handling, as the player has it.
		protected static void WorldCamera()
		{
			GameObject cam = new GameObject("Main Camera") { tag = "MainCamera" };
			cam.transform.position = new Vector3(0f, 0f, -10f);
			cam.AddComponent<Camera>().orthographic = true;
			cam.AddComponent<GlobalCameraInputHandler>();
			UnityEngine.Object.DontDestroyOnLoad(cam);
		}

		// A press and a release on the button's collider, through the input camera that sees its layer, as a touch on a device.
		protected static void Touch(Component button)
		{
			Camera cam = Camera.allCameras.First(c => c.GetComponent<CameraInputHandler>() != null && c.GetComponent<CameraInputHandler>().enabled && (c.cullingMask & (1 << button.gameObject.layer)) != 0);
			Vector3 at = cam.WorldToScreenPoint(button.GetComponent<Collider>().bounds.center);
			Input.SimulateMouse(at, true);
			Engine.Step();
			Input.SimulateMouse(at, false);
			Engine.RunFrames(3);
		}

		static IEnumerable<FieldInfo> GameStatics()
		{
			foreach (Type type in typeof(Startup).Assembly.GetTypes())
			{
				if (type.IsGenericTypeDefinition) continue;
				foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsLiteral) yield return f;
			}
		}

		// Runs every static initialiser of the game. A component one made lives on when a read-only static holds it (made once
		// a run); another is made again before each test, as the initialiser did. The rest is kept as it stands once they are gone.
		static void TakeSnapshot()
		{
			var made = new List<(FieldInfo field, Component value)>();
			foreach (FieldInfo f in GameStatics())
			{
				try { if (f.GetValue(null) is Component c) made.Add((f, c)); } catch (Exception) { }
			}
			kept = made.Where(m => m.field.IsInitOnly).Select(m => m.value.gameObject).ToArray();
			madeAgain = made.Where(m => !m.field.IsInitOnly).Select(m => (m.field, m.value.GetType())).ToList();
			Engine.Reset(kept);
			snapshot = new List<(FieldInfo, object, object)>();
			foreach (FieldInfo f in GameStatics())
			{
				if (made.Any(m => m.field == f)) continue;
				object value;
				try { value = f.GetValue(null); } catch (Exception) { continue; }
				object contents = null;
				if (value is IDictionary d) contents = d.Keys.Cast<object>().Select(k => new DictionaryEntry(k, d[k])).ToList();
				else if (value is IList l && !(value is Array)) contents = l.Cast<object>().ToList();
				snapshot.Add((f, value, contents));
			}
		}

		static void Restore()
		{
			foreach (var (f, value, contents) in snapshot)
			{
				if (!f.IsInitOnly) f.SetValue(null, value);
				if (value is IDictionary d)
				{
					d.Clear();
					foreach (DictionaryEntry e in (List<DictionaryEntry>)contents) d[e.Key] = e.Value;
				}
				else if (value is IList l && contents != null)
				{
					l.Clear();
					foreach (object o in (List<object>)contents) l.Add(o);
				}
			}
			foreach (var (f, type) in madeAgain) f.SetValue(null, new GameObject().AddComponent(type));
		}
	}
}
