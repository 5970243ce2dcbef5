/*
 * Converts Unity colours to hue, saturation, value and alpha, each on a 0..1 scale, and back,
 * using the six-sector model.
 */
using UnityEngine;

public struct HSVColour
{
	public float H;
	public float S;
	public float V;
	public float A;

	public HSVColour(Color colour)
	{
		float max = Mathf.Max(colour.r, Mathf.Max(colour.g, colour.b));
		float min = Mathf.Min(colour.r, Mathf.Min(colour.g, colour.b));
		float range = max - min;
		float hue = 0f;
		if (range > 0f)
		{
			if (max == colour.r)
			{
				hue = (colour.g - colour.b) / range;
			}
			else if (max == colour.g)
			{
				hue = 2f + (colour.b - colour.r) / range;
			}
			else
			{
				hue = 4f + (colour.r - colour.g) / range;
			}
		}
		// Before this step hue is measured in sixths and goes negative when red is largest and
		// blue exceeds green. For example, r 1, g 0, b 0.5 gives -0.5, which becomes 0.917.
		H = (hue / 6f + 1f) % 1f;
		S = max > 0f ? range / max : 0f;
		V = max;
		A = colour.a;
	}

	public Color ToRGB()
	{
		// Any H wraps into 0..6. H 0.5 gives sector 3 and f 0, which is cyan at full saturation.
		float h = (H % 1f + 1f) % 1f * 6f;
		int sector = (int)h % 6;
		float f = h - (int)h;
		float p = V * (1f - S);
		float q = V * (1f - S * f);
		float t = V * (1f - S * (1f - f));
		switch (sector)
		{
			case 0: return new Color(V, t, p, A);
			case 1: return new Color(q, V, p, A);
			case 2: return new Color(p, V, t, A);
			case 3: return new Color(p, q, V, A);
			case 4: return new Color(t, p, V, A);
			default: return new Color(V, p, q, A);
		}
	}
}
