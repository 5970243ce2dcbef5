/*
 * One JSON object held as an ordered array of JSONField values, built either from fields or by
 * parsing text with System.Text.Json. Parsing walks the JsonDocument recursively into typed
 * fields. GetJSONString writes the tree back through Utf8JsonWriter, indented on request. The
 * order of fields is kept as read or given, and duplicate names stay as separate fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using Serialization;

public class JSONObject
{
	private JSONField[] _fields;

	public JSONField[] Fields
	{
		get { return _fields; }
	}

	public JSONObject(JSONField[] fields)
	{
		_fields = fields;
	}

	public JSONObject(string json)
	{
		// Invalid text throws JsonException, and a root that is not an object throws in
		// EnumerateObject. The fields hold copied strings, so disposing the document afterwards is
		// fine.
		using (JsonDocument document = JsonDocument.Parse(json))
		{
			_fields = ReadFields(document.RootElement);
		}
	}

	public JSONField GetField(string name)
	{
		// Returns the first field with that name, or null when there is none.
		return Array.Find(_fields, field => field.Name == name);
	}

	public string GetJSONString(bool humanReadable)
	{
		using (MemoryStream stream = new MemoryStream())
		{
			// Relaxed escaping leaves characters such as < and > and non-ASCII letters unescaped
			// in the output.
			using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = humanReadable, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
			{
				// The writer is disposed, and therefore flushed, before the stream is read.
				Write(writer);
			}
			return Encoding.UTF8.GetString(stream.ToArray());
		}
	}

	internal void Write(Utf8JsonWriter writer)
	{
		writer.WriteStartObject();
		foreach (JSONField field in _fields)
		{
			field.Write(writer);
		}
		writer.WriteEndObject();
	}

	private static JSONField[] ReadFields(JsonElement element)
	{
		List<JSONField> fields = new List<JSONField>();
		foreach (JsonProperty property in element.EnumerateObject())
		{
			fields.Add(ReadField(property.Name, property.Value));
		}
		return fields.ToArray();
	}

	private static JSONField ReadField(string name, JsonElement element)
	{
		switch (element.ValueKind)
		{
			case JsonValueKind.Object:
				return new JSONObjectField(name, new JSONObject(ReadFields(element)));
			case JsonValueKind.Array:
				List<JSONField> items = new List<JSONField>();
				foreach (JsonElement item in element.EnumerateArray())
				{
					// Array elements get null names, so they are written without property names.
					items.Add(ReadField(null, item));
				}
				return new JSONArrayField(name, items.ToArray());
			case JsonValueKind.String:
				return new JSONStringField(name, element.GetString());
			case JsonValueKind.Number:
				// Numbers are kept as raw text, so no precision or formatting is lost: 1.10 stays
				// 1.10.
				return new JSONNumberField(name, element.GetRawText());
			case JsonValueKind.Null:
				return new JSONNullField(name);
			default:
				// In a parsed document the only kinds left here are True and False.
				return new JSONBoolField(name, element.GetBoolean());
		}
	}
}
