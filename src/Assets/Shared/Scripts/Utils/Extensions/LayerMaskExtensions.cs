using UnityEngine;

public static class LayerMaskExtensions
{
	// The mask with the bits of the given layers added.
	public static LayerMask With(this LayerMask mask, params int[] layers)
	{
		int value = mask;
		for (int i = 0; i < layers.Length; i++)
		{
			value |= 1 << layers[i];
		}
		return value;
	}
}
