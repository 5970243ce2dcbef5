using System;
using System.Text.Json;

// A named JSON value; array items are fields without a name.
public abstract class JSONField
{
	private string _name;

	public string Name
	{
		get { return _name; }
	}

	protected JSONField(string name)
	{
		_name = name;
	}

	public abstract object GetValue();

	protected abstract void WriteValue(Utf8JsonWriter writer);

	internal void Write(Utf8JsonWriter writer)
	{
		if (_name != null)
		{
			writer.WritePropertyName(_name);
		}
		WriteValue(writer);
	}
}

public class JSONStringField : JSONField
{
	private string _value;

	public string Value
	{
		get { return _value; }
	}

	public JSONStringField(string name, string value) : base(name)
	{
		_value = value;
	}

	public override object GetValue()
	{
		return _value;
	}

	protected override void WriteValue(Utf8JsonWriter writer)
	{
		writer.WriteStringValue(_value);
	}
}

public class JSONObjectField : JSONField
{
	private JSONObject _value;

	public JSONObject Value
	{
		get { return _value; }
	}

	public JSONObjectField(string name, JSONObject value) : base(name)
	{
		_value = value;
	}

	public override object GetValue()
	{
		return _value;
	}

	protected override void WriteValue(Utf8JsonWriter writer)
	{
		_value.Write(writer);
	}
}

public class JSONArrayField : JSONField
{
	private JSONField[] _items;

	public JSONField[] Items
	{
		get { return _items; }
	}

	public JSONObject[] Elements
	{
		get { return Array.ConvertAll(_items, item => ((JSONObjectField)item).Value); }
	}

	public JSONArrayField(string name, JSONObject[] elements) : this(name, Array.ConvertAll(elements, element => (JSONField)new JSONObjectField(null, element)))
	{
	}

	public JSONArrayField(string name, JSONField[] items) : base(name)
	{
		_items = items;
	}

	public override object GetValue()
	{
		return _items;
	}

	protected override void WriteValue(Utf8JsonWriter writer)
	{
		writer.WriteStartArray();
		foreach (JSONField item in _items)
		{
			item.Write(writer);
		}
		writer.WriteEndArray();
	}
}
