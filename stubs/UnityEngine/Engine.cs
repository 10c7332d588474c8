// Stand-in only (no Unity API): drives the engine stand-in for running the game without Unity.
// The host program or a test runs frames with Step/RunFrames/RunSeconds; Reset brings everything back to the start.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class Engine
	{
		// Settings (read from the environment at start; settable)

		/// <summary>Base address of stubs/Services on this machine (env GAME_SERVICES_URL); null: requests go nowhere and fail.</summary>
		public static string ServicesUrl = Environment.GetEnvironmentVariable("GAME_SERVICES_URL");
		/// <summary>No network (env GAME_OFFLINE=1): internetReachability is NotReachable and requests fail.</summary>
		public static bool Offline = Environment.GetEnvironmentVariable("GAME_OFFLINE") == "1";
		/// <summary>File that keeps PlayerPrefs (env GAME_PLAYERPREFS); null: memory only.</summary>
		public static string PlayerPrefsFile = Environment.GetEnvironmentVariable("GAME_PLAYERPREFS");
		/// <summary>Folder of the game's data files (env GAME_RESOURCES, default Resources beside the program).</summary>
		public static string ResourcesPath = Environment.GetEnvironmentVariable("GAME_RESOURCES") ?? System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");

		/// <summary>Where an HTTP request for url really goes: ServicesUrl + "/" + original host + path and query; null when ServicesUrl is not set or Offline.</summary>
		public static string Route(string url)
		{
			if (string.IsNullOrEmpty(ServicesUrl) || Offline || url == null) return null;
			string root = ServicesUrl.TrimEnd('/') + "/";
			Uri uri;
			if (Uri.TryCreate(url, UriKind.Absolute, out uri) && (uri.Scheme == "http" || uri.Scheme == "https")) return root + uri.Host + uri.PathAndQuery;
			return root + url.TrimStart('/');
		}

		// Registries (internal: the other parts of the stand-in read them)

		internal static readonly List<GameObject> gameObjects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();

		/// <summary>True while Step runs a frame (a level load asked for then happens at the end of the frame).</summary>
		public static bool InFrame { get; private set; }
		static bool focused;

		/// <summary>Destroys every object (but the kept ones, which become roots and live on, as an object the game made once a run does)
		/// and clears scenes, PlayerPrefs (memory), Time, Input and the stand-in's registries.</summary>
		public static void Reset(params GameObject[] keep)
		{
			InFrame = focused = false;
			awaking.Clear();
			Coroutine.StopAll();
			foreach (GameObject go in keep) if (go != null) { go.dontDestroyOnLoad |= go.transform.root.gameObject.dontDestroyOnLoad; go.transform.AttachTo(null); }
			foreach (GameObject go in gameObjects.ToArray())
				if (!go.destroyed && go.transform.parentRef == null && Array.IndexOf(keep, go) < 0) DestroyNow(go);
			gameObjects.RemoveAll(go => go.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
			pendingDestroys.Clear();
			Time.Reset();
			PlayerPrefs.ResetState();
			Application.ResetState();
			Input.Reset();
		}

		/// <summary>Runs one frame of dt seconds (real time; scaled by Time.timeScale).</summary>
		public static void Step(float dt = 0.02f)
		{
			InFrame = true;
			try
			{
				Input.NewFrame();
				Time.Advance(dt);
				RunStarts();
				while (Time.NextFixedStep())
				{
					Time.inFixedUpdate = true;
					try
					{
						Call(Lifecycle.FixedUpdate);
						Coroutine.Resume(Coroutine.Phase.Fixed);
					}
					finally { Time.inFixedUpdate = false; }
				}
				RunStarts();
				// as on a device, the application gets the focus once the first scene has started
				if (!focused) { focused = true; SendToAll("OnApplicationFocus", true); }
				Call(Lifecycle.Update);
				Coroutine.Resume(Coroutine.Phase.Update);
				Call(Lifecycle.LateUpdate);
				Coroutine.Resume(Coroutine.Phase.EndOfFrame);
				Application.ProcessPendingLoads();
				DestroyPending();
			}
			finally { InFrame = false; }
		}

		public static void RunFrames(int n, float dt = 0.02f) { for (int i = 0; i < n; i++) Step(dt); }

		/// <summary>Runs frames of 0.02 s covering the given seconds.</summary>
		public static void RunSeconds(float seconds) { RunFrames((int)Math.Ceiling(seconds / 0.02f - 1e-3f)); }

		/// <summary>Sends a message (OnApplicationPause, OnApplicationFocus, OnApplicationQuit, OnLevelWasLoaded ...) to every behaviour of every active object.</summary>
		public static void SendToAll(string message, object arg = null)
		{
			foreach (GameObject go in gameObjects.ToArray())
				if (!go.destroyed && go.activeInHierarchy && !go.IsAssetTree) SendTo(go, message, arg);
		}

		// Lifecycle

		enum Lifecycle { Awake, Start, Update, FixedUpdate, LateUpdate, OnEnable, OnDisable, OnDestroy }
		static readonly string[] lifecycleNames = Enum.GetNames(typeof(Lifecycle));
		static readonly Dictionary<Type, MethodInfo[]> lifecycleMethods = new Dictionary<Type, MethodInfo[]>();
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> messageMethods = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		/// <summary>The instance method of that name on the type or its bases (private too), preferring one that takes a parameter when an argument is given.</summary>
		internal static MethodInfo FindMethod(Type type, string name, bool withArgument)
		{
			Dictionary<string, MethodInfo> byName;
			lock (messageMethods)
			{
				if (!messageMethods.TryGetValue(type, out byName)) messageMethods[type] = byName = new Dictionary<string, MethodInfo>();
				string key = withArgument ? name + "/1" : name;
				MethodInfo found;
				if (byName.TryGetValue(key, out found)) return found;
				for (Type t = type; t != null && found == null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				{
					MethodInfo best = null;
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (m.Name != name || m.IsGenericMethodDefinition) continue;
						int n = m.GetParameters().Length;
						if (n > 1) continue;
						if (best == null || n == (withArgument ? 1 : 0)) best = m;
					}
					found = best;
				}
				byName[key] = found;
				return found;
			}
		}

		static MethodInfo LifecycleMethod(MonoBehaviour b, Lifecycle which)
		{
			MethodInfo[] methods;
			Type type = b.GetType();
			lock (lifecycleMethods)
			{
				if (!lifecycleMethods.TryGetValue(type, out methods))
				{
					methods = new MethodInfo[lifecycleNames.Length];
					for (int i = 0; i < methods.Length; i++)
					{
						MethodInfo m = FindMethod(type, lifecycleNames[i], false);
						methods[i] = m != null && m.GetParameters().Length == 0 ? m : null;
					}
					lifecycleMethods[type] = methods;
				}
			}
			return methods[(int)which];
		}

		/// <summary>Calls a method by name as a message: a method that takes no parameter is called without the argument; an exception is logged.</summary>
		internal static object CallMethod(object target, string name, object arg, bool logMissing)
		{
			MethodInfo m = FindMethod(target.GetType(), name, arg != null);
			if (m == null)
			{
				if (logMissing) Debug.LogError("Method '" + name + "' not found in " + target.GetType().Name);
				return null;
			}
			return Invoke(m, target, arg);
		}

		static object Invoke(MethodInfo m, object target, object arg)
		{
			try
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0) return m.Invoke(target, null);
				Type pt = ps[0].ParameterType;
				if (arg != null && !pt.IsInstanceOfType(arg) && arg is IConvertible && (pt.IsPrimitive || pt.IsEnum || pt == typeof(string)))
					arg = pt.IsEnum ? Enum.ToObject(pt, arg) : Convert.ChangeType(arg, pt, System.Globalization.CultureInfo.InvariantCulture);
				else if (arg == null && pt.IsValueType) arg = Activator.CreateInstance(pt);
				return m.Invoke(target, new object[] { arg });
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			catch (Exception e) { Debug.LogException(e); }
			return null;
		}

		static void Call(MonoBehaviour b, Lifecycle which)
		{
			MethodInfo m = LifecycleMethod(b, which);
			if (m == null) return;
			object result = Invoke(m, b, null);
			if (which == Lifecycle.Start && result is IEnumerator && !b.destroyed) b.StartCoroutine((IEnumerator)result);
		}

		static void Call(Lifecycle which)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.enableSent && b.started && !b.destroyed) Call(b, which);
		}

		static void RunStarts()
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.enableSent && !b.started && !b.destroyed) { b.started = true; Call(b, Lifecycle.Start); }
		}

		/// <summary>Sends a message to every behaviour of the object (SendMessage); true when one had the method.</summary>
		internal static bool SendTo(GameObject go, string methodName, object value)
		{
			bool received = false;
			if (go.destroyed || !go.activeInHierarchy) return false;
			foreach (Component c in go.components.ToArray())
			{
				if (!(c is MonoBehaviour) || c.destroyed) continue;
				MethodInfo m = FindMethod(c.GetType(), methodName, value != null);
				if (m == null) continue;
				received = true;
				Invoke(m, c, value);
			}
			return received;
		}

		/// <summary>Brings the behaviours of the object's tree (or only the one given) in line with their activation: Awake once when first active, OnEnable/OnDisable as they turn on and off; coroutines stop when the object goes inactive.</summary>
		internal static void Activate(GameObject go, Component only = null)
		{
			if (go == null || go.destroyed) return;
			if (only != null) { Refresh(go, only, go.activeInHierarchy && !go.IsAssetTree); return; }
			ActivateTree(go.transform, go.activeInHierarchy && !go.IsAssetTree);
		}

		static void ActivateTree(Transform t, bool parentLive)
		{
			GameObject go = t.gameObjectRef;
			if (go.destroyed) return;
			bool live = parentLive && go.activeSelfValue && !go.isAsset && !go.building;
			foreach (Component c in go.components.ToArray()) Refresh(go, c, live && go.activeSelfValue);
			foreach (Transform child in t.children.ToArray()) ActivateTree(child, live);
		}

		static readonly HashSet<MonoBehaviour> awaking = new HashSet<MonoBehaviour>();

		static void Refresh(GameObject go, Component c, bool live)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || b.destroyed) return;
			if (!b.registered) { b.registered = true; behaviours.Add(b); }
			if (awaking.Contains(b)) return;
			if (live && !b.awoken)
			{
				b.awoken = true;
				awaking.Add(b);
				try { Call(b, Lifecycle.Awake); } finally { awaking.Remove(b); }
				if (b.destroyed) return;
				live = go.activeInHierarchy && !go.IsAssetTree;
			}
			bool on = live && b.enabledValue;
			if (on && !b.enableSent) { b.enableSent = true; Call(b, Lifecycle.OnEnable); }
			else if (!on && b.enableSent) { b.enableSent = false; Call(b, Lifecycle.OnDisable); }
			if (!live) Coroutine.Stop(b, null);
		}

		// Creation and destruction

		/// <summary>A new instance, through a private constructor too (or none at all).</summary>
		internal static object Create(Type type)
		{
			try { return Activator.CreateInstance(type, true); }
			catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(type); }
			catch (TargetInvocationException e) { throw e.InnerException ?? e; }
		}

		internal static void ScheduleDestroy(Object obj, float t)
		{
			pendingDestroys.Add(new KeyValuePair<Object, float>(obj, t > 0f ? Time.time + t : float.NegativeInfinity));
		}

		static void DestroyPending()
		{
			foreach (KeyValuePair<Object, float> p in pendingDestroys.ToArray())
			{
				if (p.Value > Time.time) continue;
				pendingDestroys.Remove(p);
				if (!p.Key.destroyed) DestroyNow(p.Key);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				DestroyTree(go.transform);
				go.transform.AttachTo(null);
				return;
			}
			Component c = obj as Component;
			if (c is Transform) { Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); return; }
			if (c != null)
			{
				DestroyComponent(c);
				if (c.gameObjectRef != null) c.gameObjectRef.components.Remove(c);
				return;
			}
			obj.destroyed = true;
		}

		// As in Unity, the whole tree hears OnDisable (children first), then OnDestroy (parents first), before any of it is gone.
		static void DestroyTree(Transform t)
		{
			List<GameObject> tree = new List<GameObject>();
			Collect(t, tree);
			for (int i = tree.Count - 1; i >= 0; i--)
				foreach (Component c in tree[i].components.ToArray())
					if (c is MonoBehaviour && ((MonoBehaviour)c).enableSent) { ((MonoBehaviour)c).enableSent = false; Call((MonoBehaviour)c, Lifecycle.OnDisable); }
			foreach (GameObject go in tree) foreach (Component c in go.components.ToArray()) DestroyComponent(c, false);
			foreach (GameObject go in tree)
			{
				foreach (Component c in go.components) c.destroyed = true;
				go.destroyed = true;
				gameObjects.Remove(go);
			}
		}

		static void Collect(Transform t, List<GameObject> tree)
		{
			tree.Add(t.gameObjectRef);
			foreach (Transform child in t.children) Collect(child, tree);
		}

		static void DestroyComponent(Component c, bool mark = true)
		{
			if (c.destroyed) return;
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null)
			{
				if (b.enableSent) { b.enableSent = false; Call(b, Lifecycle.OnDisable); }
				if (b.awoken) Call(b, Lifecycle.OnDestroy);
				Coroutine.Stop(b, null);
				behaviours.Remove(b);
			}
			c.destroyed = mark;
		}
	}
}
