/*
 * Nodes of a JSON tree that JSONObject builds and writes. Each field holds a name and a boxed
 * value. Write emits the property name, skipped when the name is null as it is for array items,
 * and then the subclass writes the value through WriteValue. Array fields hold child fields, and
 * object fields hold a nested JSONObject.
 */
using System;
using System.Text.Json;

public abstract class JSONField
{
	private string _name;
	/// <summary>
	/// Stored as object, so each typed accessor casts, and a mismatched value throws
	/// InvalidCastException.
	/// </summary>
	protected object _value;

	public string Name
	{
		get { return _name; }
	}

	protected JSONField(string name, object value)
	{
		_name = name;
		_value = value;
	}

	public virtual object GetValue()
	{
		return _value;
	}

	protected abstract void WriteValue(Utf8JsonWriter writer);

	internal void Write(Utf8JsonWriter writer)
	{
		// A null name marks an array element. Utf8JsonWriter validates its output, so writing a
		// property name inside an array would throw InvalidOperationException.
		if (_name != null)
		{
			writer.WritePropertyName(_name);
		}
		WriteValue(writer);
	}
}

public class JSONStringField : JSONField
{
	public string Value
	{
		get { return (string)_value; }
	}

	public JSONStringField(string name, string value) : base(name, value)
	{
	}

	protected override void WriteValue(Utf8JsonWriter writer)
	{
		// A null string is written as the JSON literal null.
		writer.WriteStringValue(Value);
	}
}

public class JSONObjectField : JSONField
{
	public JSONObject Value
	{
		get { return (JSONObject)_value; }
	}

	public JSONObjectField(string name, JSONObject value) : base(name, value)
	{
	}

	protected override void WriteValue(Utf8JsonWriter writer)
	{
		Value.Write(writer);
	}
}

public class JSONArrayField : JSONField
{
	public JSONField[] Items
	{
		get { return (JSONField[])_value; }
	}

	public JSONObject[] Elements
	{
		// Casts every item to JSONObjectField, so an array holding strings, numbers or other kinds
		// throws InvalidCastException here.
		get { return Array.ConvertAll(Items, item => ((JSONObjectField)item).Value); }
	}

	/// <summary>
	/// Wraps each object in an unnamed JSONObjectField so that it is written with no property name
	/// inside the array.
	/// </summary>
	public JSONArrayField(string name, JSONObject[] elements) : this(name, Array.ConvertAll(elements, element => (JSONField)new JSONObjectField(null, element)))
	{
	}

	public JSONArrayField(string name, JSONField[] items) : base(name, items)
	{
	}

	protected override void WriteValue(Utf8JsonWriter writer)
	{
		writer.WriteStartArray();
		foreach (JSONField item in Items)
		{
			// Calls Write rather than WriteValue so each item goes through the name check.
			item.Write(writer);
		}
		writer.WriteEndArray();
	}
}
