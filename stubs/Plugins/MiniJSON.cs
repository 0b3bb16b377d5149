// Stand-in for the MiniJSON plug-in: JSON text to and from Hashtable / ArrayList / double / string / bool / null, handed on to System.Text.Json.
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

public static class MiniJSON
{
	/// <summary>Objects become Hashtable, arrays ArrayList, numbers double; null when the text is not JSON.</summary>
	public static object jsonDecode (string json) {
		if (json == null) return null;
		try {
			using (JsonDocument doc = JsonDocument.Parse(json)) return Convert(doc.RootElement);
		} catch (JsonException) {
			return null;
		}
	}

	static object Convert (JsonElement e) {
		switch (e.ValueKind) {
		case JsonValueKind.Object:
			Hashtable table = new Hashtable();
			foreach (JsonProperty p in e.EnumerateObject()) table[p.Name] = Convert(p.Value);
			return table;
		case JsonValueKind.Array:
			ArrayList list = new ArrayList();
			foreach (JsonElement item in e.EnumerateArray()) list.Add(Convert(item));
			return list;
		case JsonValueKind.String: return e.GetString();
		case JsonValueKind.Number: return e.GetDouble();
		case JsonValueKind.True: return true;
		case JsonValueKind.False: return false;
		default: return null;
		}
	}

	/// <summary>Dictionaries become objects (keys as text), other collections arrays; null for a value
	/// that has no JSON form.</summary>
	public static string jsonEncode (object json) {
		using (MemoryStream stream = new MemoryStream()) {
			using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping })) {
				if (!Write(writer, json)) return null;
			}
			return Encoding.UTF8.GetString(stream.ToArray());
		}
	}

	static bool Write (Utf8JsonWriter w, object value) {
		switch (value) {
		case null: w.WriteNullValue(); return true;
		case string s: w.WriteStringValue(s); return true;
		case char c: w.WriteStringValue(c.ToString()); return true;
		case bool b: w.WriteBooleanValue(b); return true;
		case IDictionary dict:
			w.WriteStartObject();
			foreach (DictionaryEntry entry in dict) {
				w.WritePropertyName(entry.Key.ToString());
				if (!Write(w, entry.Value)) return false;
			}
			w.WriteEndObject();
			return true;
		case IEnumerable items:
			w.WriteStartArray();
			foreach (object item in items) if (!Write(w, item)) return false;
			w.WriteEndArray();
			return true;
		case float f: w.WriteNumberValue(f); return true;
		case double d: w.WriteNumberValue(d); return true;
		case decimal m: w.WriteNumberValue(m); return true;
		case Enum en: w.WriteStringValue(en.ToString()); return true;
		case IConvertible n when IsInteger(n): w.WriteNumberValue(System.Convert.ToInt64(n)); return true;
		default: return false;
		}
	}

	static bool IsInteger (IConvertible n) {
		switch (n.GetTypeCode()) {
		case TypeCode.SByte: case TypeCode.Byte: case TypeCode.Int16: case TypeCode.UInt16:
		case TypeCode.Int32: case TypeCode.UInt32: case TypeCode.Int64: return true;
		default: return false;
		}
	}
}
