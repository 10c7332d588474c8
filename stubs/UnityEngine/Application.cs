// Stand-in of the Unity engine API (Application, Screen, SystemInfo and their enums) for running the game without Unity.
// Scenes are not written: a level is the plain model Builder.BuildScene makes of its name (see Resources.cs).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum SystemLanguage { English = 10, French = 14, German = 15, Italian = 21, Japanese = 22, Spanish = 34, Unknown = 42 }

	public sealed class Application
	{
		class PendingLoad { public string name; public bool additive; public AsyncOperation operation; }

		static readonly List<string> levelNames = new List<string>();
		static readonly List<PendingLoad> pending = new List<PendingLoad>();
		static int level = -1;
		static bool loading;

		/// <summary>
		/// Fixed in this stub, like isPlaying and systemLanguage below, where Unity reports the
		/// platform the game really runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isPlaying { get { return true; } }
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		public static int targetFrameRate { get; set; } = -1;
		public static NetworkReachability internetReachability
		{
			get { return Engine.Offline ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; }
		}

		/// <summary>Stand-in only: set by Quit; the player reads it, sends OnApplicationQuit and ends.</summary>
		public static bool quitRequested { get; private set; }
		public static void Quit() { quitRequested = true; Console.WriteLine("[device] quit"); }

		public static void OpenURL(string url) { Console.WriteLine("[device] open URL " + url); }
		/// <summary>
		/// Only prints the call here, where Unity would call a function in the web page that hosts
		/// the player.
		/// </summary>
		public static void ExternalCall(string functionName, params object[] args)
		{
			Console.WriteLine("[device] external call " + functionName + "(" + string.Join(", ", Array.ConvertAll(args ?? new object[0], a => Convert.ToString(a, System.Globalization.CultureInfo.InvariantCulture))) + ")");
		}

		public static int loadedLevel { get { return level; } }

		public static void LoadLevel(string name) { Request(name, false, null); }
		public static void LoadLevel(int index)
		{
			// An index here is the order in which level names were first loaded, not a place in
			// Unity's build settings list.
			if (index < 0 || index >= levelNames.Count) { Debug.LogError("Level " + index + " couldn't be loaded: no level of that index was loaded before"); return; }
			LoadLevel(levelNames[index]);
		}
		public static AsyncOperation LoadLevelAdditiveAsync(string name)
		{
			AsyncOperation operation = new AsyncOperation();
			Request(name, true, operation);
			return operation;
		}

		static void Request(string name, bool additive, AsyncOperation operation)
		{
			lock (pending) pending.Add(new PendingLoad { name = name, additive = additive, operation = operation });
			if (!Engine.InFrame && !loading) ProcessPendingLoads();
		}

		/// <summary>Stand-in only: loads the levels asked for during the frame (Engine.Step calls it after the end-of-frame coroutines).</summary>
		public static void ProcessPendingLoads()
		{
			if (loading) return;
			loading = true;
			try
			{
				while (true)
				{
					PendingLoad load;
					lock (pending) { if (pending.Count == 0) return; load = pending[0]; pending.RemoveAt(0); }
					Load(load);
				}
			}
			finally { loading = false; }
		}

		static void Load(PendingLoad load)
		{
			int index = levelNames.IndexOf(load.name);
			if (index < 0) { index = levelNames.Count; levelNames.Add(load.name); }
			if (!load.additive)
			{
				foreach (GameObject go in Engine.gameObjects.ToArray())
					if (!go.destroyed && go.transform.parentRef == null && !go.isAsset && !go.dontDestroyOnLoad) Object.DestroyImmediate(go);
				level = index;
				Time.LevelLoaded();
			}
			try { Builder.BuildScene(load.name); }
			catch (Exception e) { Debug.LogException(e); }
			if (load.operation != null) load.operation.Finish();
			if (!load.additive) Engine.SendToAll("OnLevelWasLoaded", index);
		}

		/// <summary>Stand-in only: back to the state at start (Engine.Reset).</summary>
		public static void ResetState()
		{
			lock (pending) pending.Clear();
			loading = false;
			levelNames.Clear();
			level = -1;
			targetFrameRate = -1;
			quitRequested = false;
			Resources.ResetState();
		}
	}

	/// <summary>A landscape phone screen.</summary>
	public sealed class Screen
	{
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	public sealed class SystemInfo
	{
		/// <summary>
		/// A fixed string here, the same on every run, where Unity gives an identifier of the
		/// device.
		/// </summary>
		public static string deviceUniqueIdentifier { get { return "0f4d7e2a9c1b4e6f8a3d5c7b9e1f2a4c"; } }
		public static string deviceModel { get { return "Stand-in Phone"; } }
		public static string deviceName { get { return "stand-in"; } }
		public static string operatingSystem { get { return "Android OS 4.2.2 / API-17"; } }
	}
}
