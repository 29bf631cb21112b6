// Stand-in for the third-party single-file `JSON` class the project used (a JSON object wrapping a
// Dictionary<string, object>); the original is not served by any registry. Parsing and escaping are
// handed to System.Text.Json.
//
// Behaviour chosen from the callers:
// - A JSON with no fields serializes to "" (empty string) at the top level; callers test
//   `serialized` against "" to mean "nothing there" (ExperimentController, GalrotroSubscriptionController,
//   DownloaderMgr, Localization). Nested empty objects are written as {}.
// - ToJSON(key) of a missing key (or of a value that is not an object) returns a new, empty JSON
//   (not attached to this one), so `ToJSON(k).serialized` is "" and `ToJSON(k).fields.Count` is 0.
// - ToString of a missing/null key is "", ToInt/ToLong/ToFloat are 0, ToBoolean is false and
//   ToArray<T> is an empty array.
// - Parsed integers are kept as int (or long when they do not fit an int), other numbers as double,
//   objects as JSON and arrays as List<object>.
// - ToInt never throws: a value outside the Int32 range (e.g. a millisecond timestamp) is clamped to
//   int.MinValue / int.MaxValue; fractions are truncated toward zero; unparsable text gives 0.
// - Setting `serialized` to text that is not a JSON object leaves the JSON empty (a warning is
//   logged) instead of throwing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

public class JSON
{
	private const int MaxDepth = 64;

	public Dictionary<string, object> fields = new Dictionary<string, object>();

	public object this[string fieldName]
	{
		get
		{
			object value;
			return fields.TryGetValue(fieldName, out value) ? value : null;
		}
		set
		{
			fields[fieldName] = value;
		}
	}

	/// <summary>
	/// The object as JSON text ("" when it has no fields); setting it replaces the fields with
	/// the parsed text.
	/// </summary>
	public string serialized
	{
		get
		{
			if (fields.Count == 0)
			{
				return string.Empty;
			}
			return SerializeAny(this);
		}
		set
		{
			Dictionary<string, object> parsed = ParseObjectText(value);
			fields.Clear();
			foreach (KeyValuePair<string, object> pair in parsed)
			{
				fields[pair.Key] = pair.Value;
			}
		}
	}

	public override string ToString()
	{
		return serialized;
	}

	public string ToString(string fieldName)
	{
		object value;
		fields.TryGetValue(fieldName, out value);
		return ValueToString(value);
	}

	public int ToInt(string fieldName)
	{
		object value;
		fields.TryGetValue(fieldName, out value);
		return ValueToInt(value);
	}

	public long ToLong(string fieldName)
	{
		object value;
		fields.TryGetValue(fieldName, out value);
		return ValueToLong(value);
	}

	public float ToFloat(string fieldName)
	{
		object value;
		fields.TryGetValue(fieldName, out value);
		return (float)ValueToDouble(value);
	}

	public bool ToBoolean(string fieldName)
	{
		object value;
		fields.TryGetValue(fieldName, out value);
		return ValueToBool(value);
	}

	public JSON ToJSON(string fieldName)
	{
		object value;
		fields.TryGetValue(fieldName, out value);
		return ValueToJSON(value);
	}

	public T[] ToArray<T>(string fieldName)
	{
		object value;
		fields.TryGetValue(fieldName, out value);
		if (value == null || value is string || !(value is IEnumerable) || value is JSON || value is IDictionary)
		{
			return new T[0];
		}
		List<T> items = new List<T>();
		foreach (object item in (IEnumerable)value)
		{
			items.Add(ConvertValue<T>(item));
		}
		return items.ToArray();
	}

	/// <summary>
	/// Writes any value (JSON, dictionary, list, array, string, number, bool, null) as JSON text.
	/// </summary>
	public static string SerializeAny(object value)
	{
		JsonWriterOptions options = new JsonWriterOptions();
		options.Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping;
		options.SkipValidation = true;
		using (MemoryStream stream = new MemoryStream())
		{
			using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, options))
			{
				WriteValue(writer, value, 0);
			}
			return Encoding.UTF8.GetString(stream.ToArray());
		}
	}

	#region Writing

	private static void WriteValue(Utf8JsonWriter writer, object value, int depth)
	{
		if (depth > MaxDepth)
		{
			throw new InvalidOperationException("JSON: value nested too deeply (a cycle?)");
		}

		if (value == null)
		{
			writer.WriteNullValue();
			return;
		}

		string text = value as string;
		if (text != null)
		{
			writer.WriteStringValue(text);
			return;
		}

		if (value is bool)
		{
			writer.WriteBooleanValue((bool)value);
			return;
		}

		JSON json = value as JSON;
		if (json != null)
		{
			writer.WriteStartObject();
			foreach (KeyValuePair<string, object> pair in json.fields)
			{
				writer.WritePropertyName(pair.Key ?? string.Empty);
				WriteValue(writer, pair.Value, depth + 1);
			}
			writer.WriteEndObject();
			return;
		}

		if (value is char)
		{
			writer.WriteStringValue(value.ToString());
			return;
		}

		if (value is Enum)
		{
			writer.WriteStringValue(value.ToString());
			return;
		}

		if (value is int || value is long || value is short || value is sbyte || value is byte || value is ushort || value is uint)
		{
			writer.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
			return;
		}

		if (value is ulong)
		{
			writer.WriteNumberValue((ulong)value);
			return;
		}

		if (value is float)
		{
			float f = (float)value;
			if (float.IsNaN(f) || float.IsInfinity(f)) writer.WriteNullValue();
			else writer.WriteNumberValue(f);
			return;
		}

		if (value is double)
		{
			double d = (double)value;
			if (double.IsNaN(d) || double.IsInfinity(d)) writer.WriteNullValue();
			else writer.WriteNumberValue(d);
			return;
		}

		if (value is decimal)
		{
			writer.WriteNumberValue((decimal)value);
			return;
		}

		IDictionary dictionary = value as IDictionary;
		if (dictionary != null)
		{
			writer.WriteStartObject();
			foreach (DictionaryEntry entry in dictionary)
			{
				writer.WritePropertyName(Convert.ToString(entry.Key, CultureInfo.InvariantCulture) ?? string.Empty);
				WriteValue(writer, entry.Value, depth + 1);
			}
			writer.WriteEndObject();
			return;
		}

		IEnumerable<KeyValuePair<string, object>> pairs = value as IEnumerable<KeyValuePair<string, object>>;
		if (pairs != null)
		{
			writer.WriteStartObject();
			foreach (KeyValuePair<string, object> pair in pairs)
			{
				writer.WritePropertyName(pair.Key ?? string.Empty);
				WriteValue(writer, pair.Value, depth + 1);
			}
			writer.WriteEndObject();
			return;
		}

		IEnumerable sequence = value as IEnumerable;
		if (sequence != null)
		{
			writer.WriteStartArray();
			foreach (object item in sequence)
			{
				WriteValue(writer, item, depth + 1);
			}
			writer.WriteEndArray();
			return;
		}

		writer.WriteStringValue(Convert.ToString(value, CultureInfo.InvariantCulture));
	}

	#endregion

	#region Parsing

	private static Dictionary<string, object> ParseObjectText(string text)
	{
		Dictionary<string, object> result = new Dictionary<string, object>();
		if (string.IsNullOrEmpty(text) || text.Trim().Length == 0)
		{
			return result;
		}

		JsonDocumentOptions options = new JsonDocumentOptions();
		options.AllowTrailingCommas = true;
		options.CommentHandling = JsonCommentHandling.Skip;
		options.MaxDepth = MaxDepth;
		try
		{
			using (JsonDocument document = JsonDocument.Parse(text, options))
			{
				if (document.RootElement.ValueKind != JsonValueKind.Object)
				{
					UnityEngine.Debug.LogWarning("JSON: text is not a JSON object, left empty: " + Shorten(text));
					return result;
				}
				foreach (JsonProperty property in document.RootElement.EnumerateObject())
				{
					result[property.Name] = FromElement(property.Value);
				}
			}
		}
		catch (JsonException e)
		{
			UnityEngine.Debug.LogWarning("JSON: text could not be parsed, left empty (" + e.Message + "): " + Shorten(text));
			result.Clear();
		}
		return result;
	}

	private static string Shorten(string text)
	{
		return text.Length > 200 ? text.Substring(0, 200) + "..." : text;
	}

	private static object FromElement(JsonElement element)
	{
		switch (element.ValueKind)
		{
			case JsonValueKind.Object:
				JSON json = new JSON();
				foreach (JsonProperty property in element.EnumerateObject())
				{
					json.fields[property.Name] = FromElement(property.Value);
				}
				return json;
			case JsonValueKind.Array:
				List<object> list = new List<object>();
				foreach (JsonElement item in element.EnumerateArray())
				{
					list.Add(FromElement(item));
				}
				return list;
			case JsonValueKind.String:
				return element.GetString();
			case JsonValueKind.Number:
				int i;
				if (element.TryGetInt32(out i)) return i;
				long l;
				if (element.TryGetInt64(out l)) return l;
				return element.GetDouble();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			default:
				return null;
		}
	}

	#endregion

	#region Value conversion

	private static T ConvertValue<T>(object value)
	{
		Type type = typeof(T);
		if (type == typeof(JSON)) return (T)(object)ValueToJSON(value);
		if (type == typeof(string)) return (T)(object)ValueToString(value);
		if (type == typeof(int)) return (T)(object)ValueToInt(value);
		if (type == typeof(long)) return (T)(object)ValueToLong(value);
		if (type == typeof(float)) return (T)(object)(float)ValueToDouble(value);
		if (type == typeof(double)) return (T)(object)ValueToDouble(value);
		if (type == typeof(bool)) return (T)(object)ValueToBool(value);
		if (value is T) return (T)value;
		if (value == null) return default(T);
		try
		{
			return (T)Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
		}
		catch (Exception)
		{
			return default(T);
		}
	}

	private static JSON ValueToJSON(object value)
	{
		JSON json = value as JSON;
		if (json != null) return json;

		JSON copy = new JSON();
		IDictionary dictionary = value as IDictionary;
		if (dictionary != null)
		{
			foreach (DictionaryEntry entry in dictionary)
			{
				copy.fields[Convert.ToString(entry.Key, CultureInfo.InvariantCulture)] = entry.Value;
			}
			return copy;
		}
		IEnumerable<KeyValuePair<string, object>> pairs = value as IEnumerable<KeyValuePair<string, object>>;
		if (pairs != null)
		{
			foreach (KeyValuePair<string, object> pair in pairs)
			{
				copy.fields[pair.Key] = pair.Value;
			}
		}
		return copy;
	}

	private static string ValueToString(object value)
	{
		if (value == null) return string.Empty;
		string text = value as string;
		if (text != null) return text;
		if (value is bool) return (bool)value ? "true" : "false";
		JSON json = value as JSON;
		if (json != null) return json.serialized;
		if (value is float) return ((float)value).ToString("R", CultureInfo.InvariantCulture);
		if (value is double) return ((double)value).ToString("R", CultureInfo.InvariantCulture);
		if (value is Enum || value is char) return value.ToString();
		if (value is IConvertible) return Convert.ToString(value, CultureInfo.InvariantCulture);
		if (value is IEnumerable) return SerializeAny(value);
		return value.ToString();
	}

	private static int ValueToInt(object value)
	{
		long l = ValueToLong(value);
		if (l > int.MaxValue) return int.MaxValue;
		if (l < int.MinValue) return int.MinValue;
		return (int)l;
	}

	private static long ValueToLong(object value)
	{
		if (value == null) return 0;
		if (value is int) return (int)value;
		if (value is long) return (long)value;
		if (value is bool) return (bool)value ? 1 : 0;
		if (value is double) return DoubleToLong((double)value);
		if (value is float) return DoubleToLong((float)value);
		if (value is decimal) return DoubleToLong((double)(decimal)value);
		if (value is ulong) return (ulong)value > long.MaxValue ? long.MaxValue : (long)(ulong)value;
		if (value is short || value is sbyte || value is byte || value is ushort || value is uint)
		{
			return Convert.ToInt64(value, CultureInfo.InvariantCulture);
		}
		string text = value as string;
		if (text != null)
		{
			text = text.Trim();
			long parsed;
			if (long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out parsed)) return parsed;
			double d;
			if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) return DoubleToLong(d);
			return 0;
		}
		return 0;
	}

	private static long DoubleToLong(double d)
	{
		if (double.IsNaN(d)) return 0;
		if (d >= long.MaxValue) return long.MaxValue;
		if (d <= long.MinValue) return long.MinValue;
		return (long)d;
	}

	private static double ValueToDouble(object value)
	{
		if (value == null) return 0;
		if (value is double) return (double)value;
		if (value is float) return (float)value;
		if (value is int) return (int)value;
		if (value is long) return (long)value;
		if (value is bool) return (bool)value ? 1 : 0;
		string text = value as string;
		if (text != null)
		{
			double d;
			if (double.TryParse(text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out d)) return d;
			return 0;
		}
		if (value is IConvertible && !(value is char) && !(value is DateTime))
		{
			try
			{
				return Convert.ToDouble(value, CultureInfo.InvariantCulture);
			}
			catch (Exception)
			{
				return 0;
			}
		}
		return 0;
	}

	private static bool ValueToBool(object value)
	{
		if (value == null) return false;
		if (value is bool) return (bool)value;
		string text = value as string;
		if (text != null)
		{
			text = text.Trim();
			bool b;
			if (bool.TryParse(text, out b)) return b;
			double d;
			if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) return d != 0;
			return false;
		}
		if (value is JSON || value is IEnumerable) return false;
		return ValueToDouble(value) != 0;
	}

	#endregion
}
