// Stand-in of the Unity engine API (GameObject: components, activation, tags, Find, messages) for running the game without Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		/// <summary>Set by Resources on a prefab it returns: never found, never awoken or updated, survives loads; Instantiate gives a live copy.</summary>
		internal bool isAsset;
		internal bool dontDestroyOnLoad;
		/// <summary>True while Instantiate builds the copy: no Awake/OnEnable until it is whole.</summary>
		internal bool building;
		internal bool activeSelfValue = true;
		readonly Transform transformRef;
		string tagValue = "Untagged";

		public int layer;
		public bool isStatic;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }

		internal GameObject(string name, bool building)
		{
			this.name = name;
			this.building = building;
			transformRef = new Transform();
			transformRef.gameObjectRef = this;
			components.Add(transformRef);
			Engine.gameObjects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return transformRef; } }
		public string tag { get { return tagValue; } set { tagValue = string.IsNullOrEmpty(value) ? "Untagged" : value; } }

		/// <summary>An asset (prefab) or a part of one, or a copy still being built: no lifecycle of its own.</summary>
		internal bool IsAssetTree
		{
			get { for (Transform t = transformRef; t != null; t = t.parentRef) if (t.gameObjectRef.isAsset || t.gameObjectRef.building) return true; return false; }
		}

		public bool activeSelf { get { return activeSelfValue; } }
		public bool activeInHierarchy
		{
			get { for (Transform t = transformRef; t != null; t = t.parentRef) if (!t.gameObjectRef.activeSelfValue) return false; return true; }
		}
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public void SetActive(bool value)
		{
			if (activeSelfValue == value) return;
			activeSelfValue = value;
			Engine.Activate(this);
		}

		public void SetActiveRecursively(bool state)
		{
			SetActiveTree(transformRef, state);
			Engine.Activate(this);
		}

		static void SetActiveTree(Transform t, bool state)
		{
			t.gameObjectRef.activeSelfValue = state;
			foreach (Transform c in t.children) SetActiveTree(c, state);
		}

		// Components

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type componentType)
		{
			foreach (object attribute in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				RequireComponent r = (RequireComponent)attribute;
				foreach (Type required in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
					if (required != null && GetComponent(required) == null) AddComponent(required);
			}
			Component c = (Component)Engine.Create(componentType);
			c.gameObjectRef = this;
			components.Add(c);
			Serialization.ApplyDefaults(c);
			Engine.Activate(this, c);
			return c;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T[] GetComponents<T>() where T : Component { return (T[])GetComponents(typeof(T)); }
		public Component[] GetComponents(Type type) { return Collect(type, false, false); }

		public T GetComponentInChildren<T>() where T : Component { return (T)GetComponentInChildren(typeof(T)); }
		public Component GetComponentInChildren(Type type) { Component[] all = Collect(type, true, false); return all.Length > 0 ? all[0] : null; }

		public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return (T[])Collect(typeof(T), true, includeInactive); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return Collect(type, true, includeInactive); }

		Component[] Collect(Type type, bool children, bool includeInactive)
		{
			List<Component> found = new List<Component>();
			CollectInto(this, type, children, includeInactive, found);
			Array result = Array.CreateInstance(typeof(Component).IsAssignableFrom(type) ? type : typeof(Component), found.Count);
			for (int i = 0; i < found.Count; i++) result.SetValue(found[i], i);
			return (Component[])result;
		}

		static void CollectInto(GameObject go, Type type, bool children, bool includeInactive, List<Component> found)
		{
			if (children && !includeInactive && !go.activeInHierarchy) return;
			foreach (Component c in go.components) if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
			if (children) foreach (Transform t in go.transformRef.children.ToArray()) CollectInto(t.gameObjectRef, type, true, includeInactive, found);
		}

		// Unity 4 shortcuts
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		// Messages

		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Engine.SendTo(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		static bool Broadcast(Transform t, string methodName, object parameter)
		{
			if (!t.gameObjectRef.activeInHierarchy) return false;
			bool received = Engine.SendTo(t.gameObjectRef, methodName, parameter);
			foreach (Transform c in t.children.ToArray()) received |= Broadcast(c, methodName, parameter);
			return received;
		}

		// Finding

		/// <summary>An active live object by name, or by path ("a/b/c", "/root/child").</summary>
		public static GameObject Find(string name)
		{
			if (name == null) return null;
			string path = name.StartsWith("/") ? name.Substring(1) : name;
			int slash = path.IndexOf('/');
			foreach (GameObject go in Engine.gameObjects)
			{
				if (go.destroyed || !go.activeInHierarchy || go.IsAssetTree) continue;
				if (slash < 0)
				{
					if (go.name == path && (!name.StartsWith("/") || go.transformRef.parentRef == null)) return go;
				}
				else if (go.transformRef.parentRef == null && go.name == path.Substring(0, slash))
				{
					Transform t = go.transformRef.Find(path.Substring(slash + 1));
					if (t != null && t.gameObjectRef.activeInHierarchy) return t.gameObjectRef;
				}
			}
			return null;
		}

		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		public static GameObject FindGameObjectWithTag(string tag) { GameObject[] all = FindGameObjectsWithTag(tag); return all.Length > 0 ? all[0] : null; }
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in Engine.gameObjects)
				if (!go.destroyed && go.tagValue == tag && go.activeInHierarchy && !go.IsAssetTree) found.Add(go);
			return found.ToArray();
		}
	}
}
