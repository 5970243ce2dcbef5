using UnityEngine;

// A number field kept within [0, max].
public class ClampAttribute : PropertyAttribute
{
	public ClampAttribute(float max)
	{
	}
}
