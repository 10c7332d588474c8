// Stand-in of the Unity engine API (coroutines and yield instructions) for running the game without Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	/// <summary>A background operation (a level load); its owner sets isDone and progress.</summary>
	public class AsyncOperation : YieldInstruction
	{
		internal AsyncOperation() { }
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		internal void Finish() { progress = 1f; isDone = true; }
	}

	/// <summary>A running coroutine: its routine is advanced by the frame loop (Engine.Step) until it ends or its behaviour goes.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal enum Phase { Update, Fixed, EndOfFrame }

		internal static readonly List<Coroutine> running = new List<Coroutine>();
		static readonly Dictionary<Type, PropertyInfo> isDoneProperties = new Dictionary<Type, PropertyInfo>();

		readonly MonoBehaviour owner;
		readonly IEnumerator routine;
		readonly string methodName;
		internal bool done;
		Phase phase;
		int resumeFrame;
		float resumeTime;
		object waitFor;

		Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName) { this.owner = owner; this.routine = routine; this.methodName = methodName; }

		/// <summary>Runs the routine at once up to its first yield, then leaves it to the frame loop.</summary>
		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (owner.destroyed || !owner.gameObject.activeInHierarchy || owner.gameObject.IsAssetTree)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(owner, routine, methodName);
			running.Add(c);
			c.Advance();
			return c;
		}

		/// <summary>Stops the owner's coroutines started by that method name (all of them with null).</summary>
		internal static void Stop(MonoBehaviour owner, string methodName)
		{
			foreach (Coroutine c in running.ToArray())
				if (c.owner == (object)owner && (methodName == null || c.methodName == methodName)) c.Finish();
		}

		internal static void StopAll() { foreach (Coroutine c in running.ToArray()) c.Finish(); running.Clear(); }

		void Finish() { done = true; running.Remove(this); }

		void Advance()
		{
			bool more;
			try { more = routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			if (!more || done) { Finish(); return; }
			object yielded = routine.Current;
			waitFor = null;
			phase = Phase.Update;
			resumeFrame = Time.frameCount + 1;
			resumeTime = 0f;
			if (yielded is WaitForSeconds) resumeTime = Time.time + ((WaitForSeconds)yielded).seconds;
			else if (yielded is WaitForEndOfFrame) { phase = Phase.EndOfFrame; resumeFrame = Engine.InFrame ? Time.frameCount : Time.frameCount + 1; }
			else if (yielded is WaitForFixedUpdate) { phase = Phase.Fixed; resumeFrame = Time.frameCount; }
			else if (yielded is Coroutine || (yielded != null && IsDoneProperty(yielded.GetType()) != null)) waitFor = yielded;
		}

		static PropertyInfo IsDoneProperty(Type type)
		{
			lock (isDoneProperties)
			{
				PropertyInfo p;
				if (!isDoneProperties.TryGetValue(type, out p))
				{
					// WWW and AsyncOperation of the stand-in: wait until isDone
					if (type.Assembly == typeof(Coroutine).Assembly) p = type.GetProperty("isDone", BindingFlags.Public | BindingFlags.Instance);
					if (p != null && p.PropertyType != typeof(bool)) p = null;
					isDoneProperties[type] = p;
				}
				return p;
			}
		}

		bool Ready(Phase now)
		{
			if (phase != now || Time.frameCount < resumeFrame) return false;
			if (Time.time < resumeTime) return false;
			if (waitFor is Coroutine) return ((Coroutine)waitFor).done;
			if (waitFor != null) return (bool)IsDoneProperty(waitFor.GetType()).GetValue(waitFor, null);
			return true;
		}

		/// <summary>Resumes every coroutine whose wait is over in this phase of the frame (each at most once).</summary>
		internal static void Resume(Phase now)
		{
			foreach (Coroutine c in running.ToArray())
			{
				if (c.done) continue;
				if (c.owner.destroyed) { c.Finish(); continue; }
				if (c.Ready(now)) c.Advance();
			}
		}
	}
}
