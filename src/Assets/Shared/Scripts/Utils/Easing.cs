/*
 * Maps 0..1 progress through the curve chosen by EasingType, and applies it to floats, vectors,
 * colours and there-and-back values.
 */
using UnityEngine;

public static class Easing
{
	public static float Ease(float t, EasingType easingType)
	{
		t = Mathf.Clamp01(t);
		if (easingType == EasingType.Linear)
		{
			return t;
		}
		// After Linear the values come in threes. (value - 1) / 3 picks the curve family and the
		// remainder picks In, Out or InOut. CubicOut is 5: 4 / 3 = 1 (cubic) and 4 % 3 = 1 (Out).
		int family = ((int)easingType - 1) / 3;
		switch (((int)easingType - 1) % 3)
		{
			case 0: return EaseIn(t, family);
			case 1: return 1f - EaseIn(1f - t, family);
			// InOut runs the In curve on each half and mirrors the second half; at t = 0.75 it
			// gives 1 - EaseIn(0.5) / 2.
			default: return t < 0.5f ? EaseIn(2f * t, family) / 2f : 1f - EaseIn(2f - 2f * t, family) / 2f;
		}
	}

	public static Vector3 Ease(Vector3 from, Vector3 to, float t, EasingType easingType)
	{
		return from + (to - from) * Ease(t, easingType);
	}

	public static Color Ease(Color from, Color to, float t, EasingType easingType)
	{
		float e = Ease(t, easingType);
		return new Color(from.r + (to.r - from.r) * e, from.g + (to.g - from.g) * e, from.b + (to.b - from.b) * e, from.a + (to.a - from.a) * e);
	}

	// Goes from 'from' to 'to' over the first half of t and back over the second half.
	public static float EaseThereAndBack(float from, float to, float t, EasingType easingType)
	{
		float e = Ease(t < 0.5f ? 2f * t : 2f - 2f * t, easingType);
		return from + (to - from) * e;
	}

	private static float EaseIn(float t, int family)
	{
		// Pins the ends to exactly 0 and 1, because the exponential and elastic formulas are not
		// exactly 0 at t = 0.
		if (t <= 0f || t >= 1f)
		{
			return t <= 0f ? 0f : 1f;
		}
		switch (family)
		{
			case 0: return t * t;
			case 1: return t * t * t;
			case 2: return t * t * t * t;
			case 3: return t * t * t * t * t;
			case 4: return 1f - Mathf.Cos(t * Mathf.PI / 2f);
			case 5: return Mathf.Pow(2f, 10f * (t - 1f));
			case 6: return 1f - Mathf.Sqrt(1f - t * t);
			default: return -Mathf.Pow(2f, 10f * (t - 1f)) * Mathf.Sin((t - 1.075f) * 2f * Mathf.PI / 0.3f);
		}
	}
}
