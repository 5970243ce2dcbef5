using UnityEngine;

// A number field kept within [0, max].
public class ClampAttribute : PropertyAttribute
{
	private float _max;

	public float Max { get { return _max; } }

	public ClampAttribute(float max)
	{
		_max = max;
	}
}
