// Stand-in of the Unity engine API (Resources, TextAsset, ScriptableObject) for running the game without Unity.
// Prefabs and scenes are not written: Builder makes the plain model of one from its name (the game type of that
// name, src/Resources/<Name>.json field data or prefab description, and the wiring a scene would have given).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		byte[] data = new byte[0];
		internal TextAsset(string name, byte[] bytes) { this.name = name; data = bytes; }
		public string text { get { return Encoding.UTF8.GetString(data); } }
		public override string ToString() { return text; }
	}

	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(Type type)
		{
			ScriptableObject so = (ScriptableObject)Engine.Create(type);
			Serialization.ApplyDefaults(so);
			Engine.CallMethod(so, "Awake", null, false);
			Engine.CallMethod(so, "OnEnable", null, false);
			return so;
		}
	}

	public sealed class Resources
	{
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		/// <summary>ResourcesPath/path.txt as a TextAsset; else the asset of that name: a ScriptableObject or other asset (of that type name, or of the one its
		/// JSON names under "components", as GeekSprites does GeekSpriteIndex and GeekSpriteMaterial a Material), a prefab (Builder), a blank placeholder for art; else null.</summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object asset = LoadAsset(path, systemTypeInstance ?? typeof(Object));
			if (asset is GameObject && typeof(Component).IsAssignableFrom(systemTypeInstance)) return ((GameObject)asset).GetComponent(systemTypeInstance);
			return systemTypeInstance == null || systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
		}

		static Object LoadAsset(string path, Type wanted)
		{
			Object asset;
			if (string.IsNullOrEmpty(path)) return null;
			if (cache.TryGetValue(path, out asset) && asset != null && (wanted.IsInstanceOfType(asset) || asset is GameObject)) return asset;
			string file = Path.Combine(Engine.ResourcesPath, path + ".txt");
			string shortName = path.Substring(path.LastIndexOf('/') + 1);
			if (File.Exists(file)) return cache[path] = new TextAsset(shortName, File.ReadAllBytes(file));
			Type type = Serialization.FindType(shortName);
			JsonElement? spec = Serialization.FileData(path), inline = null;
			JsonElement components;
			if (type == null && Serialization.IsPrefabSpec(spec, null) && spec.Value.TryGetProperty("components", out components) && components.ValueKind == JsonValueKind.Object)
				foreach (JsonProperty p in components.EnumerateObject())
				{
					Type named = Serialization.FindType(p.Name);
					if (named != null && !typeof(Component).IsAssignableFrom(named) && named != typeof(GameObject)) { type = named; inline = p.Value; }
				}
			if (type != null && type.IsSubclassOf(typeof(ScriptableObject)))
			{
				ScriptableObject so = ScriptableObject.CreateInstance(type);
				so.name = shortName;
				cache[path] = so;
				JsonElement? data = Serialization.TypeData(type);
				if (data != null) Serialization.ApplyData(so, data.Value);
				if (inline != null) Serialization.ApplyData(so, inline.Value);
				return so;
			}
			if (inline != null)
			{
				asset = (Object)Engine.Create(type);
				asset.name = shortName;
				Serialization.ApplyData(asset, inline.Value);
				return cache[path] = asset;
			}
			if (type != null && !type.IsSubclassOf(typeof(Component))) type = null;
			if (type != null || Serialization.IsPrefabSpec(spec, null)) return Builder.BuildPrefab(path, shortName, type, cache);
			bool art = wanted != typeof(Object) && !typeof(Component).IsAssignableFrom(wanted) && wanted != typeof(GameObject) && wanted != typeof(TextAsset)
				&& !typeof(ScriptableObject).IsAssignableFrom(wanted) && !wanted.IsAbstract;
			if (art)
			{
				asset = (Object)Engine.Create(wanted);
				asset.name = shortName;
				return cache[path] = asset;
			}
			Debug.LogWarning("Resources.Load: no asset \"" + path + "\"");
			return null;
		}

		/// <summary>Live objects of the type and the loaded assets of it (and their components).</summary>
		public static Object[] FindObjectsOfTypeAll(Type type)
		{
			List<Object> found = new List<Object>(Object.FindObjectsOfType(type));
			foreach (Object asset in cache.Values)
			{
				if (asset == null) continue;
				if (type.IsInstanceOfType(asset)) found.Add(asset);
				if (asset is GameObject) found.AddRange(((GameObject)asset).GetComponentsInChildren(type, true));
			}
			Array result = Array.CreateInstance(typeof(Object).IsAssignableFrom(type) ? type : typeof(Object), found.Count);
			for (int i = 0; i < found.Count; i++) result.SetValue(found[i], i);
			return (Object[])result;
		}

		public static AsyncOperation UnloadUnusedAssets() { AsyncOperation done = new AsyncOperation(); done.Finish(); return done; }

		/// <summary>Forgets the loaded assets and data files (Engine.Reset through Application.ResetState).</summary>
		internal static void ResetState()
		{
			foreach (Object asset in cache.Values) if (asset is GameObject && asset != null) Engine.DestroyNow(asset);
			cache.Clear();
			Serialization.ResetState();
		}
	}

	/// <summary>Builds scene and prefab objects: inactive (or as assets), components with their JSON data, wired, then activated.</summary>
	internal static class Builder
	{
		const int MaxDepth = 3;

		sealed class Job
		{
			public readonly List<GameObject> roots = new List<GameObject>();
			public readonly List<KeyValuePair<Component, List<Type>>> toWire = new List<KeyValuePair<Component, List<Type>>>();
		}

		/// <summary>The scene of that name: its root object carrying the type of that name (or its JSON prefab description), and beside it, on a child object of it,
		/// each game behaviour sharing its stem (not the window's variants such as MainMenuWindowOld, nor the windows of other scenes).</summary>
		internal static void BuildScene(string name)
		{
			Type main = Serialization.FindType(name);
			if (main != null && !main.IsSubclassOf(typeof(MonoBehaviour))) main = null;
			string stem = name.EndsWith("Window") ? name.Substring(0, name.Length - 6) : name.EndsWith("Popup") ? name.Substring(0, name.Length - 5) : name;
			Job job = new Job();
			GameObject window = main != null || Serialization.IsPrefabSpec(Serialization.FileData(name), null) ? Root(name, main, job) : null;
			if (stem.Length > 0)
				foreach (Type t in Serialization.GameBehavioursStartingWith(stem))
					if (!t.Name.StartsWith(name, StringComparison.Ordinal) && !t.Name.EndsWith("Window") && !t.Name.EndsWith("Popup"))
					{
						GameObject script = Root(t.Name, t, job);
						if (window != null) script.transform.AttachTo(window.transform);
					}
			Wire(job);
			// a window or popup with an input camera of its own (a camera carrying a script) is on a layer of its own that only that camera sees, as on a device
			Camera[] own = window == null ? new Camera[0] : Array.FindAll(window.GetComponentsInChildren<Camera>(true), c => c.GetComponent<MonoBehaviour>() != null);
			if (own.Length > 0)
			{
				int layer = LayerMask.NameToLayer(name);
				foreach (Transform t in window.GetComponentsInChildren<Transform>(true)) t.gameObject.layer = layer;
				foreach (Camera c in Camera.allCameras) c.cullingMask &= ~(1 << layer);
				foreach (Camera c in own) c.cullingMask = 1 << layer;
			}
			foreach (GameObject root in job.roots) if (root != null) root.SetActive(true);
		}

		/// <summary>The prefab asset of that name (cached before it is filled, so that references back to it end).</summary>
		internal static GameObject BuildPrefab(string path, string name, Type type, Dictionary<string, Object> cache)
		{
			Job job = new Job();
			GameObject root = new GameObject(name);
			root.isAsset = true;
			cache[path] = root;
			job.roots.Add(root);
			Populate(root, type, path, job, new List<Type>());
			Wire(job);
			return root;
		}

		static GameObject Root(string name, Type type, Job job)
		{
			GameObject go = new GameObject(name);
			go.SetActive(false);
			job.roots.Add(go);
			Populate(go, type, name, job, new List<Type>());
			return go;
		}

		static GameObject Child(GameObject parent, string name)
		{
			GameObject go = new GameObject(name);
			go.transform.AttachTo(parent.transform);
			return go;
		}

		/// <summary>Adds the type (with its data) and what the JSON file of specName describes (tag, components, children).</summary>
		static Component Populate(GameObject go, Type type, string specName, Job job, List<Type> chain)
		{
			Component c = type == null ? null : Add(go, type, null, job, chain);
			JsonElement? spec = Serialization.FileData(specName);
			if (Serialization.IsPrefabSpec(spec, type)) ApplySpec(go, spec.Value, job, chain);
			return c;
		}

		static void ApplySpec(GameObject go, JsonElement spec, Job job, List<Type> chain)
		{
			JsonElement part;
			if (spec.TryGetProperty("tag", out part)) go.tag = part.GetString();
			// an object the game shows by code starts hidden where its data says so
			if (spec.TryGetProperty("active", out part)) go.SetActive(part.GetBoolean());
			if (spec.TryGetProperty("components", out part) && part.ValueKind == JsonValueKind.Object)
				foreach (JsonProperty p in part.EnumerateObject())
				{
					Type t = Serialization.FindType(p.Name);
					if (t == null || !typeof(Component).IsAssignableFrom(t)) Debug.LogWarning("Resources: " + go.name + ": no component type " + p.Name);
					else Add(go, t, p.Value, job, chain);
				}
			if (spec.TryGetProperty("children", out part) && part.ValueKind == JsonValueKind.Object)
				foreach (JsonProperty p in part.EnumerateObject())
					if (p.Value.ValueKind == JsonValueKind.Object) ApplySpec(Child(go, p.Name), p.Value, job, chain);
		}

		/// <summary>The component of exactly that type on the object, or a new one with its file data (and the ones its [RequireComponent] brought); inline data on top.</summary>
		static Component Add(GameObject go, Type type, JsonElement? inline, Job job, List<Type> chain)
		{
			Component c = null;
			foreach (Component existing in go.components) if (existing.GetType() == type && !existing.destroyed) { c = existing; break; }
			if (c == null)
			{
				int before = go.components.Count;
				c = go.AddComponent(type);
				foreach (Component added in go.components.GetRange(before, go.components.Count - before))
				{
					JsonElement? data = Serialization.TypeData(added.GetType());
					if (data != null) Serialization.ApplyData(added, data.Value);
					if (added.GetType().Assembly != typeof(Object).Assembly)
						job.toWire.Add(new KeyValuePair<Component, List<Type>>(added, new List<Type>(chain) { added.GetType() }));
				}
			}
			if (inline != null) Serialization.ApplyData(c, inline.Value);
			return c;
		}

		static void Wire(Job job)
		{
			for (int i = 0; i < job.toWire.Count; i++)
			{
				Component c = job.toWire[i].Key;
				List<Type> chain = job.toWire[i].Value;
				if (c == null) continue;
				foreach (System.Reflection.FieldInfo f in Serialization.SerializedFields(c.GetType()))
				{
					string[] named = Serialization.SceneRefs(c, f.Name);
					if (named != null) { f.SetValue(c, Named(c, job, named, f.FieldType)); continue; }
					Type ft = f.FieldType;
					if (ft != typeof(GameObject) && !typeof(Component).IsAssignableFrom(ft)) continue;
					if (f.IsDefined(typeof(HideInInspector), true) || (f.GetValue(c) as Object) != null || Serialization.SetToNull(c, f.Name)) continue;
					Object found = Find(c, f.Name, ft, job, chain);
					if (found != null) f.SetValue(c, found);
				}
			}
		}

		/// <summary>What a scene would have given the field: a child named after it, the same-typed component in the object's own tree, the scene's script of that type, else a new child carrying it.</summary>
		static Object Find(Component c, string field, Type ft, Job job, List<Type> chain)
		{
			GameObject go = c.gameObject;
			GameObject named = null;
			foreach (Transform t in go.transform.children) if (t.gameObject.name == field && !t.gameObject.destroyed) { named = t.gameObject; break; }
			if (ft == typeof(GameObject) || ft == typeof(Transform))
			{
				if (named == null) named = Child(go, field);
				return ft == typeof(GameObject) ? (Object)named : named.transform;
			}
			// objects named after the component's other fields are theirs, not this field's
			HashSet<string> others = new HashSet<string>();
			foreach (System.Reflection.FieldInfo f in Serialization.SerializedFields(c.GetType())) if (f.Name != field) others.Add(f.Name);
			Component found = named != null ? named.GetComponent(ft) : null;
			if (found == null) found = Search(go.transform, ft, c, others);
			// the scene's own scripts (its window and the scripts beside it) are found by the scripts beside them
			foreach (GameObject root in job.roots) if (found == null && root != null && root != go) found = root.GetComponent(ft);
			if (found != null) return found;
			int depth = chain.Count - 1;
			// a window or popup is the root of a scene of its own: it is found, never made a part of another object
			if (ft.Name.EndsWith("Window") || ft.Name.EndsWith("Popup")) return null;
			if (ft.IsAbstract || ft == typeof(Component) || ft == typeof(Behaviour) || ft == typeof(MonoBehaviour) || depth >= MaxDepth || chain.Contains(ft)) return null;
			return Populate(named ?? Child(go, field), ft, ft.Name, job, chain);
		}

		/// <summary>The objects of those names in the scene being built, the nearest to the component first (each the GameObject or the component
		/// of the field's type), as the field's array or one.</summary>
		static object Named(Component c, Job job, string[] names, Type ft)
		{
			Type element = ft.IsArray ? ft.GetElementType() : ft;
			List<Transform> places = new List<Transform>();
			for (Transform t = c.transform; t != null; t = t.parent) places.Add(t);
			foreach (GameObject root in job.roots) if (root != null) places.Add(root.transform);
			Array found = Array.CreateInstance(element, names.Length);
			for (int i = 0; i < names.Length; i++)
				foreach (Transform place in places)
					foreach (Transform t in place.GetComponentsInChildren<Transform>(true))
						if (t.gameObject.name == names[i] && found.GetValue(i) == null) found.SetValue(element == typeof(GameObject) ? (Object)t.gameObject : t.gameObject.GetComponent(element), i);
			return ft.IsArray ? found : found.GetValue(0);
		}

		static Component Search(Transform t, Type type, Component exclude, HashSet<string> others)
		{
			foreach (Component c in t.gameObject.components) if (c != exclude && !c.destroyed && type.IsInstanceOfType(c)) return c;
			foreach (Transform child in t.children)
			{
				if (others.Contains(child.gameObject.name)) continue;
				Component found = Search(child, type, exclude, others);
				if (found != null) return found;
			}
			return null;
		}
	}
}
