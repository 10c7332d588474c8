// Stand-in of the Unity engine's serialization for running the game without Unity: the defaults Unity gives
// serialized fields, the field data of src/Resources/<Name>.json, and the lookup of types by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace UnityEngine
{
	public static class Serialization
	{
		const BindingFlags InstanceFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
		static readonly Dictionary<string, JsonElement?> files = new Dictionary<string, JsonElement?>();
		static readonly ConditionalWeakTable<object, HashSet<string>> nulls = new ConditionalWeakTable<object, HashSet<string>>();
		static readonly ConditionalWeakTable<object, Dictionary<string, string[]>> sceneRefs = new ConditionalWeakTable<object, Dictionary<string, string[]>>();
		static Dictionary<string, Type> typesByName;
		static int assembliesSeen;

		// Serialized fields and their defaults

		/// <summary>The fields Unity serializes (public or [SerializeField]; not static, const, readonly or [NonSerialized]) declared by the game's and plugins' classes.</summary>
		internal static FieldInfo[] SerializedFields(Type type)
		{
			lock (fieldCache)
			{
				FieldInfo[] result;
				if (fieldCache.TryGetValue(type, out result)) return result;
				List<FieldInfo> list = new List<FieldInfo>();
				for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				{
					if (t.Assembly == typeof(Object).Assembly) continue;
					foreach (FieldInfo f in t.GetFields(InstanceFields))
						if (!f.IsInitOnly && !f.IsLiteral && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))) list.Add(f);
				}
				return fieldCache[type] = list.ToArray();
			}
		}

		/// <summary>A [Serializable] plain class (not a UnityEngine.Object) whose instances Unity creates for a null field.</summary>
		static bool PlainClass(Type t)
		{
			return t.IsClass && !t.IsArray && !t.IsAbstract && !t.IsGenericType && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
				&& t.Assembly != typeof(object).Assembly && t.IsDefined(typeof(SerializableAttribute), false);
		}

		static Type ListElement(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null; }

		static bool Nestable(Type element) { return element != null && !element.IsArray && ListElement(element) == null; }

		/// <summary>A new instance of a plain class: through its parameterless constructor (private too), else uninitialised with defaults applied.</summary>
		internal static object NewPlain(Type t)
		{
			object o = Create(t);
			ApplyDefaults(o);
			return o;
		}

		static object Create(Type t)
		{
			ConstructorInfo ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(t);
		}

		/// <summary>What Unity gives a component's (or plain object's) serialized fields: "" for null strings, empty arrays and Lists, new instances of [Serializable] classes, a few levels deep.</summary>
		public static void ApplyDefaults(object component)
		{
			if (component != null) Defaults(component, 0, new List<Type>());
		}

		static void Defaults(object target, int depth, List<Type> chain)
		{
			if (depth > 4 || chain.Contains(target.GetType())) return;
			chain.Add(target.GetType());
			foreach (FieldInfo f in SerializedFields(target.GetType()))
			{
				Type t = f.FieldType;
				object value = f.GetValue(target);
				Type element = t.IsArray ? (t.GetArrayRank() == 1 ? t.GetElementType() : null) : ListElement(t);
				if (t == typeof(string)) { if (value == null) f.SetValue(target, ""); }
				else if (Nestable(element))
				{
					if (value == null) f.SetValue(target, value = t.IsArray ? (object)Array.CreateInstance(element, 0) : Activator.CreateInstance(t));
					IList items = (IList)value;
					for (int i = 0; i < items.Count; i++)
					{
						if (element == typeof(string)) { if (items[i] == null) items[i] = ""; }
						else if (PlainClass(element) && !chain.Contains(element))
						{
							if (items[i] == null) items[i] = Create(element);
							Defaults(items[i], depth + 1, chain);
						}
					}
				}
				else if (PlainClass(t) && !chain.Contains(t))
				{
					if (value == null) f.SetValue(target, value = Create(t));
					Defaults(value, depth + 1, chain);
				}
			}
			chain.RemoveAt(chain.Count - 1);
		}

		// Types by name

		/// <summary>The UnityEngine.Object type of that (short) name in the loaded assemblies: the game's first, then plugins', then the engine's.</summary>
		internal static Type FindType(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			Type found;
			lock (fieldCache)
			{
				Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
				if (typesByName == null || assemblies.Length != assembliesSeen)
				{
					if (!Array.Exists(assemblies, a => a.GetName().Name == "Assembly-CSharp"))
						try { Assembly.Load("Assembly-CSharp"); assemblies = AppDomain.CurrentDomain.GetAssemblies(); } catch (Exception) { }
					assembliesSeen = assemblies.Length;
					typesByName = new Dictionary<string, Type>();
					foreach (Assembly a in assemblies)
						foreach (Type t in ObjectTypes(a))
						{
							Type old;
							if (!typesByName.TryGetValue(t.Name, out old) || Rank(t) < Rank(old)) typesByName[t.Name] = t;
						}
				}
				typesByName.TryGetValue(name, out found);
			}
			return found;
		}

		static int Rank(Type t) { return t.Assembly.GetName().Name == "Assembly-CSharp" ? 0 : t.Assembly == typeof(Object).Assembly ? 2 : 1; }

		static Type[] ObjectTypes(Assembly a)
		{
			if (a != typeof(Object).Assembly && !Array.Exists(a.GetReferencedAssemblies(), n => n.Name == "UnityEngine")) return Type.EmptyTypes;
			Type[] all;
			try { all = a.GetTypes(); }
			catch (ReflectionTypeLoadException e) { all = Array.FindAll(e.Types, t => t != null); }
			return Array.FindAll(all, t => typeof(Object).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters);
		}

		/// <summary>The game's MonoBehaviour types (Assembly-CSharp, top level) whose names start with the stem.</summary>
		internal static List<Type> GameBehavioursStartingWith(string stem)
		{
			List<Type> result = new List<Type>();
			FindType("MonoBehaviour");
			lock (fieldCache)
				foreach (Type t in typesByName.Values)
					if (!t.IsNested && Rank(t) == 0 && t.IsSubclassOf(typeof(MonoBehaviour)) && t.Name.StartsWith(stem, StringComparison.Ordinal)) result.Add(t);
			result.Sort((a, b) => string.CompareOrdinal(a.Name, b.Name));
			return result;
		}

		// JSON data (src/Resources/<Name>.json)

		/// <summary>The parsed file ResourcesPath/name.json, or null.</summary>
		internal static JsonElement? FileData(string name)
		{
			string path = Path.Combine(Engine.ResourcesPath, name + ".json");
			lock (files)
			{
				JsonElement? data;
				if (files.TryGetValue(path, out data)) return data;
				if (File.Exists(path))
					try { using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path), new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip })) data = doc.RootElement.Clone(); }
					catch (Exception e) { Debug.LogError("Resources: " + path + " is not valid JSON: " + e.Message); }
				return files[path] = data;
			}
		}

		/// <summary>True when the data describes a prefab ("components", "children") rather than the fields of the type.</summary>
		internal static bool IsPrefabSpec(JsonElement? data, Type type)
		{
			if (data == null || data.Value.ValueKind != JsonValueKind.Object) return false;
			JsonElement unused;
			bool spec = data.Value.TryGetProperty("components", out unused) || data.Value.TryGetProperty("children", out unused);
			if (spec && type != null) foreach (FieldInfo f in SerializedFields(type)) if (f.Name == "components" || f.Name == "children") return false;
			return spec;
		}

		/// <summary>The field data of the type from its file: the whole file, or its entry under "components" when the file describes a prefab.</summary>
		internal static JsonElement? TypeData(Type type)
		{
			JsonElement? data = FileData(type.Name);
			if (!IsPrefabSpec(data, type)) return data;
			JsonElement components, own;
			return data.Value.TryGetProperty("components", out components) && components.ValueKind == JsonValueKind.Object && components.TryGetProperty(type.Name, out own) ? own : (JsonElement?)null;
		}

		/// <summary>Sets the target's fields (or settable properties) from a JSON object of names → values.</summary>
		internal static void ApplyData(object target, JsonElement data)
		{
			if (data.ValueKind != JsonValueKind.Object) { Debug.LogWarning("Resources: data for " + target.GetType().Name + " is not an object"); return; }
			foreach (JsonProperty p in data.EnumerateObject())
			{
				try
				{
					FieldInfo f = null;
					for (Type t = target.GetType(); t != null && f == null; t = t.BaseType) f = t.GetField(p.Name, InstanceFields);
					string[] names = f == null || f.IsInitOnly ? null : SceneNames(p.Value, f.FieldType);
					if (names != null)
					{
						sceneRefs.GetOrCreateValue(target)[p.Name] = names;
						continue;
					}
					if (f != null && !f.IsInitOnly)
					{
						f.SetValue(target, Convert(p.Value, f.FieldType, f.GetValue(target)));
						if (p.Value.ValueKind == JsonValueKind.Null) nulls.GetOrCreateValue(target).Add(p.Name);
						continue;
					}
					PropertyInfo prop = target.GetType().GetProperty(p.Name, BindingFlags.Instance | BindingFlags.Public);
					if (prop != null && prop.CanWrite) prop.SetValue(target, Convert(p.Value, prop.PropertyType, prop.CanRead ? prop.GetValue(target) : null));
					else Debug.LogWarning("Resources: " + target.GetType().Name + " has no field " + p.Name);
				}
				catch (Exception e) { Debug.LogWarning("Resources: " + target.GetType().Name + "." + p.Name + ": " + (e.InnerException ?? e).Message); }
			}
		}

		/// <summary>True when the target's data set that field to null: wiring leaves it so.</summary>
		internal static bool SetToNull(object target, string field)
		{
			HashSet<string> names;
			return nulls.TryGetValue(target, out names) && names.Contains(field);
		}

		/// <summary>The names of the scene objects the target's data gives that field ("#name", or an array of them), found by wiring; or null.</summary>
		internal static string[] SceneRefs(object target, string field)
		{
			Dictionary<string, string[]> fields;
			string[] names;
			return sceneRefs.TryGetValue(target, out fields) && fields.TryGetValue(field, out names) ? names : null;
		}

		static string[] SceneNames(JsonElement v, Type t)
		{
			Type element = t.IsArray ? t.GetElementType() : t;
			if (!typeof(Object).IsAssignableFrom(element)) return null;
			List<string> names = new List<string>();
			foreach (JsonElement item in t.IsArray && v.ValueKind == JsonValueKind.Array ? v.EnumerateArray() : (IEnumerable<JsonElement>)new[] { v })
				if (item.ValueKind == JsonValueKind.String && item.GetString().StartsWith("#")) names.Add(item.GetString().Substring(1));
				else return null;
			return names.Count > 0 ? names.ToArray() : null;
		}

		static object Convert(JsonElement v, Type t, object existing)
		{
			if (v.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
			Type nullable = Nullable.GetUnderlyingType(t);
			if (nullable != null) t = nullable;
			if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
			if (t.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString(), true) : Enum.ToObject(t, v.GetInt64());
			if (t == typeof(bool)) return v.ValueKind == JsonValueKind.String ? bool.Parse(v.GetString()) : v.ValueKind == JsonValueKind.Number ? v.GetDouble() != 0 : v.GetBoolean();
			if (t.IsPrimitive || t == typeof(decimal))
			{
				string text = v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
				if (t == typeof(float) || t == typeof(double) || t == typeof(decimal)) return System.Convert.ChangeType(double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture), t, CultureInfo.InvariantCulture);
				return System.Convert.ChangeType(decimal.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture), t, CultureInfo.InvariantCulture);
			}
			if (typeof(Object).IsAssignableFrom(t) || t == typeof(object) && v.ValueKind == JsonValueKind.String)
			{
				if (v.ValueKind != JsonValueKind.String) throw new FormatException("an asset is given by its name");
				return Resources.Load(v.GetString(), t == typeof(object) ? typeof(Object) : t);
			}
			Type element = t.IsArray ? t.GetElementType() : ListElement(t);
			if (element != null)
			{
				if (v.ValueKind != JsonValueKind.Array) throw new FormatException("an array is expected");
				IList items = t.IsArray ? (IList)Array.CreateInstance(element, v.GetArrayLength()) : (IList)Activator.CreateInstance(t);
				int i = 0;
				foreach (JsonElement item in v.EnumerateArray())
				{
					object value = Convert(item, element, null);
					if (t.IsArray) items[i++] = value; else items.Add(value);
				}
				return items;
			}
			if (v.ValueKind != JsonValueKind.Object) throw new FormatException("an object is expected for " + t.Name);
			object instance = existing ?? (t.IsValueType ? Activator.CreateInstance(t) : NewPlain(t));
			ApplyData(instance, v);
			return instance;
		}

		/// <summary>Forgets the cached files (Engine.Reset through Application.ResetState).</summary>
		internal static void ResetState() { lock (files) files.Clear(); }
	}
}
