using UnityEngine;

/// <summary>
/// Inspector marker; any drawing is done by a property drawer keyed on this type.
/// </summary>
public class ClampAttribute : PropertyAttribute
{
	public ClampAttribute(float max)
	{
	}
}
