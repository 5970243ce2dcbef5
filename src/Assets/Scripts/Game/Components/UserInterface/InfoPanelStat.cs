using UnityEngine;

public struct InfoPanelStat
{
	private string _name;
	private string _value;
	private float? _proportion;
	private Color? _colour;

	public string Name { get { return _name; } }
	public string Value { get { return _value; } }
	public float? Proportion { get { return _proportion; } }
	public Color? Colour { get { return _colour; } }

	public InfoPanelStat(string name) : this(name, null)
	{
	}

	public InfoPanelStat(string name, string value)
	{
		_name = name;
		_value = value;
		_proportion = null;
		_colour = null;
	}

	public InfoPanelStat(string name, string value, float proportion) : this(name, value)
	{
		_proportion = proportion;
	}

	public InfoPanelStat(string name, string value, Color colour) : this(name, value)
	{
		_colour = colour;
	}
}
