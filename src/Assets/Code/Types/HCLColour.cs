/*
 * Holds a colour as CIE LCh (hue in degrees, chroma, lightness) plus alpha. It converts from Unity
 * RGB through linear sRGB, XYZ with the D65 white point and Lab, and back by the reverse steps.
 * Lerp blends lightness and chroma linearly and moves hue along the shorter way round the circle.
 */
using System;
using UnityEngine;

[Serializable]
public struct HCLColour
{
	private const double X_N = 0.95047;
	private const double Y_N = 1.0;
	private const double Z_N = 1.08883;
	private const double DELTA = 6.0 / 29.0;

	[SerializeField]
	private float _hue;
	[SerializeField]
	private float _chroma;
	[SerializeField]
	private float _lightness;
	[SerializeField]
	private float _alpha;

	public HCLColour(Color colour)
	{
		double r = ToLinear(colour.r), g = ToLinear(colour.g), b = ToLinear(colour.b);
		double fx = LabF((0.4124 * r + 0.3576 * g + 0.1805 * b) / X_N);
		double fy = LabF((0.2126 * r + 0.7152 * g + 0.0722 * b) / Y_N);
		double fz = LabF((0.0193 * r + 0.1192 * g + 0.9505 * b) / Z_N);
		double labA = 500 * (fx - fy);
		double labB = 200 * (fy - fz);
		_lightness = (float)(116 * fy - 16);
		_chroma = (float)Math.Sqrt(labA * labA + labB * labB);
		// Atan2 gives -180..180 degrees; adding 360 and taking the remainder puts the hue in
		// 0..360.
		_hue = (float)((Math.Atan2(labB, labA) * 180 / Math.PI + 360) % 360);
		_alpha = colour.a;
	}

	public static HCLColour Lerp(HCLColour from, HCLColour to, float t)
	{
		t = Mathf.Clamp01(t);
		// This is the signed shortest hue step, in -180..180. From 350 to 10 it gives (-340 + 540)
		// % 360 - 180 = 20, so the hue passes through 0 rather than sweeping back 340 degrees.
		float hueDelta = ((to._hue - from._hue) % 360 + 540) % 360 - 180;
		HCLColour result = from;
		result._hue = (from._hue + hueDelta * t + 360) % 360;
		result._chroma = Mathf.Lerp(from._chroma, to._chroma, t);
		result._lightness = Mathf.Lerp(from._lightness, to._lightness, t);
		result._alpha = Mathf.Lerp(from._alpha, to._alpha, t);
		return result;
	}

	public Color ToRGB()
	{
		double hueRadians = _hue * Math.PI / 180;
		double fy = (_lightness + 16) / 116.0;
		double fx = fy + _chroma * Math.Cos(hueRadians) / 500;
		double fz = fy - _chroma * Math.Sin(hueRadians) / 200;
		double x = X_N * LabFInverse(fx), y = Y_N * LabFInverse(fy), z = Z_N * LabFInverse(fz);
		// ToSRGB clamps colours outside the sRGB gamut channel by channel, so a round trip can
		// change them.
		return new Color(
			ToSRGB(3.2406 * x - 1.5372 * y - 0.4986 * z),
			ToSRGB(-0.9689 * x + 1.8758 * y + 0.0415 * z),
			ToSRGB(0.0557 * x - 0.2040 * y + 1.0570 * z),
			_alpha);
	}

	private static double ToLinear(float c)
	{
		return c <= 0.04045 ? c / 12.92 : Math.Pow((c + 0.055) / 1.055, 2.4);
	}

	private static float ToSRGB(double c)
	{
		double s = c <= 0.0031308 ? 12.92 * c : 1.055 * Math.Pow(c, 1 / 2.4) - 0.055;
		return Mathf.Clamp01((float)s);
	}

	private static double LabF(double t)
	{
		return t > DELTA * DELTA * DELTA ? Math.Cbrt(t) : t / (3 * DELTA * DELTA) + 4.0 / 29.0;
	}

	private static double LabFInverse(double t)
	{
		return t > DELTA ? t * t * t : 3 * DELTA * DELTA * (t - 4.0 / 29.0);
	}
}
