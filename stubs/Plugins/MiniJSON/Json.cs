// Stand-in for the MiniJSON plug-in (MiniJSON.Json): JSON text to and from plain objects. Objects come
// back as Dictionary<string, object>, arrays as List<object>, numbers as long (whole) or double, then
// string, bool and null; built on System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

namespace MiniJSON
{
	public static class Json
	{
		/// <summary>The value the text holds; null when the text is null or not JSON.</summary>
		public static object Deserialize(string json)
		{
			if (json == null)
				return null;
			try
			{
				using JsonDocument doc = JsonDocument.Parse(json);
				return ToObject(doc.RootElement);
			}
			catch (JsonException)
			{
				return null;
			}
		}

		public static string Serialize(object obj)
		{
			using var stream = new MemoryStream();
			using (var writer = new Utf8JsonWriter(stream))
				Write(writer, obj);
			return Encoding.UTF8.GetString(stream.ToArray());
		}

		static object ToObject(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					var dict = new Dictionary<string, object>();
					foreach (JsonProperty p in e.EnumerateObject())
						dict[p.Name] = ToObject(p.Value);
					return dict;
				case JsonValueKind.Array:
					var list = new List<object>();
					foreach (JsonElement item in e.EnumerateArray())
						list.Add(ToObject(item));
					return list;
				case JsonValueKind.String:
					return e.GetString();
				case JsonValueKind.Number:
					return e.TryGetInt64(out long l) ? l : e.GetDouble();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				default:
					return null;
			}
		}

		static void Write(Utf8JsonWriter w, object obj)
		{
			switch (obj)
			{
				case null:
					w.WriteNullValue();
					break;
				case string s:
					w.WriteStringValue(s);
					break;
				case char c:
					w.WriteStringValue(c.ToString());
					break;
				case bool b:
					w.WriteBooleanValue(b);
					break;
				case IDictionary dict:
					w.WriteStartObject();
					foreach (DictionaryEntry entry in dict)
					{
						w.WritePropertyName(Convert.ToString(entry.Key, CultureInfo.InvariantCulture));
						Write(w, entry.Value);
					}
					w.WriteEndObject();
					break;
				case IEnumerable items:
					w.WriteStartArray();
					foreach (object item in items)
						Write(w, item);
					w.WriteEndArray();
					break;
				// A NaN or infinite float or double makes Utf8JsonWriter throw here, unlike
				// MiniJSON, which writes the number's text, such as NaN.
				case float f:
					w.WriteNumberValue(f);
					break;
				case double d:
					w.WriteNumberValue(d);
					break;
				case decimal m:
					w.WriteNumberValue(m);
					break;
				case ulong ul:
					w.WriteNumberValue(ul);
					break;
				case IConvertible n when n.GetTypeCode() >= TypeCode.SByte && n.GetTypeCode() <= TypeCode.Int64:
					w.WriteNumberValue(n.ToInt64(CultureInfo.InvariantCulture));
					break;
				default:
					w.WriteStringValue(Convert.ToString(obj, CultureInfo.InvariantCulture));
					break;
			}
		}
	}
}
