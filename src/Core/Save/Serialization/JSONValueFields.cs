/*
 * Leaf fields for numbers, booleans and null, each writing its single value through a
 * Utf8JsonWriter.
 */
using System.Globalization;
using System.Text.Json;

namespace Serialization
{
	public class JSONNumberField : JSONField
	{
		public string Value
		{
			get { return (string)_value; }
		}

		public JSONNumberField(string name, string value) : base(name, value)
		{
		}

		public override object GetValue()
		{
			// Gives a double, so integers beyond 2^53 lose precision; code that needs the exact
			// text reads Value.
			return double.Parse(Value, CultureInfo.InvariantCulture);
		}

		protected override void WriteValue(Utf8JsonWriter writer)
		{
			// Written unchecked, so the text must already be a finite JSON number, e.g. "1.5" but
			// not "NaN".
			writer.WriteRawValue(Value);
		}
	}

	public class JSONBoolField : JSONField
	{
		public JSONBoolField(string name, bool value) : base(name, value)
		{
		}

		protected override void WriteValue(Utf8JsonWriter writer)
		{
			writer.WriteBooleanValue((bool)_value);
		}
	}

	public class JSONNullField : JSONField
	{
		public JSONNullField(string name) : base(name, null)
		{
		}

		protected override void WriteValue(Utf8JsonWriter writer)
		{
			writer.WriteNullValue();
		}
	}
}
