// Stand-in of the Unity engine API (Object: Unity-null, Instantiate, Destroy, Find) for running the game without Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// The flag values differ from Unity: here DontSave is 4 and HideAndDontSave is 13, while
	/// Unity's DontSave is 52 and HideAndDontSave is 61, and Unity also defines DontSaveInEditor,
	/// DontSaveInBuild and DontUnloadUnusedAsset.
	/// </summary>
	[Flags] public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSave = 4, NotEditable = 8, HideAndDontSave = 13 }
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public class Object
	{
		static int nextId;
		readonly int id = System.Threading.Interlocked.Increment(ref nextId);
		string objectName = "";
		internal bool destroyed;
		public HideFlags hideFlags;

		public virtual string name { get { return objectName; } set { objectName = value ?? ""; } }
		public override int GetHashCode() { return id; }
		public override bool Equals(object other) { return ReferenceEquals(this, other) || (other == null && destroyed); }
		public override string ToString() { return destroyed ? "null" : name + " (" + GetType().FullName + ")"; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b) { bool an = IsNull(a), bn = IsNull(b); return an || bn ? an && bn : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (!IsNull(obj)) Engine.ScheduleDestroy(obj, t); }
		public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) Engine.DestroyNow(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
			if (go != null) go.transform.root.gameObject.dontDestroyOnLoad = true;
		}

		/// <summary>
		/// This stub has only the overloads that take a Type, while Unity also has the generic
		/// FindObjectOfType&lt;T&gt; and FindObjectsOfType&lt;T&gt;.
		/// </summary>
		public static Object FindObjectOfType(Type type) { Object[] all = FindObjectsOfType(type); return all.Length > 0 ? all[0] : null; }

		/// <summary>Live objects of the type (components and GameObjects of active objects, no assets), as an array of that element type.</summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Engine.gameObjects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy || go.IsAssetTree) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.components) if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
			}
			Array result = Array.CreateInstance(typeof(Object).IsAssignableFrom(type) ? type : typeof(Object), found.Count);
			for (int i = 0; i < found.Count; i++) result.SetValue(found[i], i);
			return (Object[])result;
		}

		/// <summary>
		/// This stub has only these two overloads, which take and return Object, while Unity also
		/// has the generic Instantiate&lt;T&gt; and overloads that take a parent Transform.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			return Cloner.Clone(original, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			return Cloner.Clone(original, t => { t.position = position; t.rotation = rotation; });
		}
	}

	/// <summary>Copies objects as Unity's serializer would: serialized fields, [Serializable] classes, arrays and Lists deep, references inside the cloned tree remapped.</summary>
	internal static class Cloner
	{
		static readonly Dictionary<Type, FieldInfo[]> serializedFields = new Dictionary<Type, FieldInfo[]>();

		internal static Object Clone(Object original, Action<Transform> place)
		{
			GameObject sourceGo = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (sourceGo == null)
			{
				Object copy = (Object)Engine.Create(original.GetType());
				Dictionary<Object, Object> none = new Dictionary<Object, Object>();
				CopyFields(original, copy, none);
				copy.name = original.name + "(Clone)";
				if (copy is ScriptableObject) { Engine.CallMethod(copy, "Awake", null, false); Engine.CallMethod(copy, "OnEnable", null, false); }
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject root = CloneTree(sourceGo.transform, null, map);
			root.name = sourceGo.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in new List<KeyValuePair<Object, Object>>(map))
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
			foreach (Object o in map.Values) if (o is GameObject) ((GameObject)o).building = false;
			if (sourceGo.transform.parentRef != null) { root.transform.position = sourceGo.transform.position; root.transform.rotation = sourceGo.transform.rotation; }
			if (place != null) place(root.transform);
			Engine.Activate(root);
			return map[original];
		}

		static GameObject CloneTree(Transform source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject src = source.gameObject;
			GameObject go = new GameObject(src.name, true);
			go.tag = src.tag; go.layer = src.layer; go.isStatic = src.isStatic;
			go.activeSelfValue = src.activeSelf;
			map[src] = go; map[source] = go.transform;
			Transform t = go.transform;
			if (parent != null) t.AttachTo(parent);
			t.localPosition = source.localPosition; t.localRotation = source.localRotation; t.localScale = source.localScale;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component copy = (Component)Engine.Create(c.GetType());
				copy.gameObjectRef = go;
				if (c is Behaviour) ((Behaviour)copy).enabledValue = ((Behaviour)c).enabledValue;
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.children.ToArray()) CloneTree(child, t, map);
			return go;
		}

		static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
			if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) return false;
			return SerializableType(f.FieldType);
		}

		static bool SerializableType(Type t)
		{
			if (t.IsArray) return t.GetArrayRank() == 1 && SerializableElement(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SerializableElement(t.GetGenericArguments()[0]);
			return SerializableElement(t);
		}

		static bool SerializableElement(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray || t.IsAbstract || t.IsInterface || typeof(Delegate).IsAssignableFrom(t)) return false;
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return false;
			if (t.IsValueType && t.Assembly == typeof(Object).Assembly) return true;
			return t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly;
		}

		static FieldInfo[] FieldsOf(Type type)
		{
			FieldInfo[] result;
			lock (serializedFields)
			{
				if (serializedFields.TryGetValue(type, out result)) return result;
				List<FieldInfo> list = new List<FieldInfo>();
				bool engineType = type.Assembly == typeof(Object).Assembly;
				for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				{
					if (t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t.FullName == "UnityEngine.ScriptableObject") continue;
					bool inEngine = t.Assembly == typeof(Object).Assembly;
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (inEngine ? !f.IsStatic && !typeof(Delegate).IsAssignableFrom(f.FieldType) : IsSerialized(f)) list.Add(f);
				}
				result = list.ToArray();
				serializedFields[type] = result;
				return result;
			}
		}

		internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			bool engine = from.GetType().Assembly == typeof(Object).Assembly;
			foreach (FieldInfo f in FieldsOf(from.GetType()))
				f.SetValue(to, engine ? Remap(f.GetValue(from), map) : CopyValue(f.GetValue(from), map, 0));
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			Object mapped;
			if (!ReferenceEquals(o, null) && map.TryGetValue(o, out mapped)) return mapped;
			return value;
		}

		static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
		{
			if (value == null) return null;
			if (value is Object) return Remap(value, map);
			Type t = value.GetType();
			if (t.IsPrimitive || t.IsEnum || value is string) return value;
			if (depth > 7) return null;
			if (t.IsArray)
			{
				Array a = (Array)value;
				Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
				return copy;
			}
			if (value is IList && t.IsGenericType)
			{
				IList list = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)value) list.Add(CopyValue(item, map, depth + 1));
				return list;
			}
			if (t.IsValueType && t.Assembly == typeof(Object).Assembly) return value;
			object clone = Engine.Create(t);
			foreach (FieldInfo f in FieldsOf(t)) f.SetValue(clone, CopyValue(f.GetValue(value), map, depth + 1));
			return clone;
		}
	}
}
