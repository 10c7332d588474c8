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

		protected GameTest()
		{
			CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
			CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
			Reset();
			Engine.ServicesUrl = null;
			Engine.Offline = false;
			Engine.PlayerPrefsFile = null;
			Engine.ResourcesPath = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");
			if (snapshot == null) snapshot = TakeSnapshot();
			else Restore();
		}

		public virtual void Dispose() { Reset(); }

		// the engine's reset, but for what the game's read-only statics hold: made once a run, it lives on
		static void Reset()
		{
			Engine.Reset(snapshot == null ? new GameObject[0] : snapshot.Where(s => s.field.IsInitOnly && s.value is Component).Select(s => ((Component)s.value).gameObject).ToArray());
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

		static List<(FieldInfo, object, object)> TakeSnapshot()
		{
			var list = new List<(FieldInfo, object, object)>();
			foreach (FieldInfo f in GameStatics())
			{
				object value;
				try { value = f.GetValue(null); } catch (Exception) { continue; }
				object contents = null;
				if (value is IDictionary d) contents = d.Keys.Cast<object>().Select(k => new DictionaryEntry(k, d[k])).ToList();
				else if (value is IList l && !(value is Array)) contents = l.Cast<object>().ToList();
				list.Add((f, value, contents));
			}
			return list;
		}

		static void Restore()
		{
			foreach (var (f, value, contents) in snapshot)
			{
				// a component a static initialiser made: a read-only one lives on, another is made again as the initialiser did
				if (value is Component c) { if (!f.IsInitOnly) f.SetValue(null, new GameObject().AddComponent(c.GetType())); continue; }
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
		}
	}
}
