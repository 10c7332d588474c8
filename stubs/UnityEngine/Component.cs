// Stand-in of the Unity engine API (Component, Behaviour, MonoBehaviour) for running the game without Unity.
using System.Collections;

namespace UnityEngine
{
	/// <summary>
	/// Components pass lookups, name and SendMessage on to their GameObject. Turning a Behaviour's
	/// enabled flag goes through Engine.Activate, which raises OnEnable or OnDisable. A
	/// MonoBehaviour hands each routine to Coroutine.Start; a routine started by method name is
	/// first got through Engine.CallMethod.
	/// </summary>
	public class Component : Object
	{
		internal GameObject gameObjectRef;
		// lifecycle state kept by Engine
		internal bool awoken, started, enableSent, registered;

		public GameObject gameObject { get { return gameObjectRef; } }
		public Transform transform { get { return gameObjectRef == null ? null : gameObjectRef.transform; } }
		public override string name { get { return gameObjectRef == null ? base.name : gameObjectRef.name; } set { if (gameObjectRef == null) base.name = value; else gameObjectRef.name = value; } }

		public T GetComponent<T>() where T : Component { return gameObjectRef.GetComponent<T>(); }
		public T[] GetComponents<T>() where T : Component { return gameObjectRef.GetComponents<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return gameObjectRef.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return gameObjectRef.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return gameObjectRef.GetComponentsInChildren<T>(includeInactive); }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		public void SendMessage(string methodName, object value) { gameObjectRef.SendMessage(methodName, value); }
	}

	public class Behaviour : Component
	{
		internal bool enabledValue = true;

		/// <summary>Raises OnEnable/OnDisable when the change makes the behaviour (in)active.</summary>
		public bool enabled
		{
			get { return enabledValue; }
			set { if (enabledValue == value) return; enabledValue = value; if (gameObjectRef != null) Engine.Activate(gameObjectRef, this); }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Coroutine.Start(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			object result = Engine.CallMethod(this, methodName, value, true);
			IEnumerator routine = result as IEnumerator;
			if (routine == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return Coroutine.Start(this, routine, methodName);
		}
		public void StopCoroutine(string methodName) { Coroutine.Stop(this, methodName); }
		public void StopAllCoroutines() { Coroutine.Stop(this, null); }

	}
}
