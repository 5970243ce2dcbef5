using System.Globalization;
using System.Text.Json;

// The JSON value kinds only the library itself creates and reads; game code uses the global JSON field types.
namespace Serialization
{
	// Keeps the number's text so that a float is read back from its own digits, not through a double.
	public class JSONNumberField : JSONField
	{
		private string _value;

		public string Value
		{
			get { return _value; }
		}

		public JSONNumberField(string name, string value) : base(name)
		{
			_value = value;
		}

		public override object GetValue()
		{
			return double.Parse(_value, CultureInfo.InvariantCulture);
		}

		protected override void WriteValue(Utf8JsonWriter writer)
		{
			writer.WriteNumberValue(double.Parse(_value, CultureInfo.InvariantCulture));
		}
	}

	public class JSONBoolField : JSONField
	{
		private bool _value;

		public JSONBoolField(string name, bool value) : base(name)
		{
			_value = value;
		}

		public override object GetValue()
		{
			return _value;
		}

		protected override void WriteValue(Utf8JsonWriter writer)
		{
			writer.WriteBooleanValue(_value);
		}
	}

	public class JSONNullField : JSONField
	{
		public JSONNullField(string name) : base(name)
		{
		}

		public override object GetValue()
		{
			return null;
		}

		protected override void WriteValue(Utf8JsonWriter writer)
		{
			writer.WriteNullValue();
		}
	}
}
