// Stand-in of the Unity engine API (PlayerPrefs) for running the game without Unity:
// kept in memory, loaded from and saved to the JSON file Engine.PlayerPrefsFile names (when set).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public sealed class PlayerPrefs
	{
		static Dictionary<string, object> values;

		static Dictionary<string, object> Values
		{
			get
			{
				// Unity keeps these values in the platform's own store, such as the registry on
				// Windows, while this stub reads them from its file on first use.
				if (values == null) { values = new Dictionary<string, object>(); Load(); }
				return values;
			}
		}

		/// <summary>Stand-in only: forgets the values in memory (Engine.Reset); the file, if any, is read again on next use.</summary>
		public static void ResetState() { lock (typeof(PlayerPrefs)) values = null; }

		static void Load()
		{
			string file = Engine.PlayerPrefsFile;
			if (string.IsNullOrEmpty(file) || !File.Exists(file)) return;
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
					foreach (JsonProperty p in doc.RootElement.EnumerateObject())
					{
						if (p.Value.ValueKind == JsonValueKind.String) values[p.Name] = p.Value.GetString();
						else if (p.Value.ValueKind != JsonValueKind.Number) continue;
						else if (p.Value.GetRawText().IndexOfAny(new[] { '.', 'e', 'E' }) >= 0) values[p.Name] = (float)p.Value.GetDouble();
						else values[p.Name] = p.Value.GetInt32();
					}
			}
			catch (Exception e) { Debug.LogWarning("PlayerPrefs: could not read " + file + ": " + e.Message); }
		}

		public static void Save()
		{
			string file = Engine.PlayerPrefsFile;
			if (string.IsNullOrEmpty(file)) return;
			lock (typeof(PlayerPrefs))
			{
				using (MemoryStream stream = new MemoryStream())
				{
					using (Utf8JsonWriter w = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
					{
						w.WriteStartObject();
						foreach (KeyValuePair<string, object> pair in Values)
						{
							if (pair.Value is string) w.WriteString(pair.Key, (string)pair.Value);
							else if (pair.Value is int) w.WriteNumber(pair.Key, (int)pair.Value);
							else
							{
								string number = ((float)pair.Value).ToString("R", CultureInfo.InvariantCulture);
								if (number.IndexOfAny(new[] { '.', 'E', 'N', 'I' }) < 0) number += ".0";
								if (number.IndexOfAny(new[] { 'N', 'I' }) >= 0) number = "0.0";
								w.WritePropertyName(pair.Key); w.WriteRawValue(number);
							}
						}
						w.WriteEndObject();
					}
					string dir = Path.GetDirectoryName(Path.GetFullPath(file));
					if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
					File.WriteAllBytes(file, stream.ToArray());
				}
			}
		}

		static void Set(string key, object value) { lock (typeof(PlayerPrefs)) Values[key] = value; }
		static T Get<T>(string key, T defaultValue)
		{
			object value;
			lock (typeof(PlayerPrefs)) return Values.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
		}

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static int GetInt(string key) { return Get(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public static string GetString(string key) { return Get(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
		public static bool HasKey(string key) { lock (typeof(PlayerPrefs)) return Values.ContainsKey(key); }
		/// <summary>
		/// This stub has no DeleteKey, unlike Unity, where PlayerPrefs.DeleteKey removes a single
		/// key.
		/// </summary>
		public static void DeleteAll() { lock (typeof(PlayerPrefs)) Values.Clear(); }
	}
}
