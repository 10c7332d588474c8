// Stand-in for MiniJSON (third-party JSON helper): jsonDecode gives Hashtable / ArrayList / double / string / bool / null,
// jsonEncode writes those (and other dictionaries, lists and numbers) back; parsing is System.Text.Json's.
using System;
using System.Collections;
using System.Globalization;
using System.Text;
using System.Text.Json;

/// <summary>
/// Decoding hands the text to JsonDocument, which here accepts trailing commas but still rejects
/// comments, and converts each element recursively; malformed or null input gives null and leaves
/// lastDecodeSuccessful false, a flag kept per thread. Encoding writes NaN and infinity as null and
/// other numbers in invariant culture.
/// </summary>
public class MiniJSON
{
	[ThreadStatic] static bool lastSuccess;

	public static object jsonDecode(string json)
	{
		lastSuccess = false;
		if (json == null) return null;
		try
		{
			using (JsonDocument document = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true }))
			{
				object value = ToObject(document.RootElement);
				lastSuccess = true;
				return value;
			}
		}
		catch (JsonException)
		{
			return null;
		}
	}

	public static bool lastDecodeSuccessful()
	{
		return lastSuccess;
	}

	static object ToObject(JsonElement element)
	{
		switch (element.ValueKind)
		{
			case JsonValueKind.Object:
				Hashtable table = new Hashtable();
				foreach (JsonProperty property in element.EnumerateObject())
					table[property.Name] = ToObject(property.Value);
				return table;
			case JsonValueKind.Array:
				ArrayList list = new ArrayList();
				foreach (JsonElement item in element.EnumerateArray())
					list.Add(ToObject(item));
				return list;
			case JsonValueKind.String: return element.GetString();
			case JsonValueKind.Number: return element.GetDouble();
			case JsonValueKind.True: return true;
			case JsonValueKind.False: return false;
			default: return null;
		}
	}

	public static string jsonEncode(object json)
	{
		StringBuilder builder = new StringBuilder();
		Write(builder, json);
		return builder.ToString();
	}

	static void Write(StringBuilder builder, object value)
	{
		if (value == null)
		{
			builder.Append("null");
		}
		else if (value is string || value is char || value is Enum)
		{
			WriteString(builder, value.ToString());
		}
		else if (value is bool)
		{
			builder.Append((bool)value ? "true" : "false");
		}
		else if (value is IDictionary)
		{
			builder.Append('{');
			bool first = true;
			foreach (DictionaryEntry entry in (IDictionary)value)
			{
				if (!first) builder.Append(',');
				first = false;
				WriteString(builder, entry.Key.ToString());
				builder.Append(':');
				Write(builder, entry.Value);
			}
			builder.Append('}');
		}
		else if (value is IEnumerable)
		{
			builder.Append('[');
			bool first = true;
			foreach (object item in (IEnumerable)value)
			{
				if (!first) builder.Append(',');
				first = false;
				Write(builder, item);
			}
			builder.Append(']');
		}
		else if (Type.GetTypeCode(value.GetType()) >= TypeCode.SByte && Type.GetTypeCode(value.GetType()) <= TypeCode.Decimal)
		{
			double number = Convert.ToDouble(value, CultureInfo.InvariantCulture);
			if (double.IsNaN(number) || double.IsInfinity(number)) builder.Append("null");
			else builder.Append(((IFormattable)value).ToString(null, CultureInfo.InvariantCulture));
		}
		else
		{
			WriteString(builder, value.ToString());
		}
	}

	static void WriteString(StringBuilder builder, string text)
	{
		builder.Append('"');
		foreach (char c in text)
		{
			switch (c)
			{
				case '"': builder.Append("\\\""); break;
				case '\\': builder.Append("\\\\"); break;
				case '\b': builder.Append("\\b"); break;
				case '\f': builder.Append("\\f"); break;
				case '\n': builder.Append("\\n"); break;
				case '\r': builder.Append("\\r"); break;
				case '\t': builder.Append("\\t"); break;
				default:
					if (c < ' ') builder.Append("\\u").Append(((int)c).ToString("x4", CultureInfo.InvariantCulture));
					else builder.Append(c);
					break;
			}
		}
		builder.Append('"');
	}
}
