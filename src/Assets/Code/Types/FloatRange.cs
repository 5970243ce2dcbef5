/*
 * A serialisable min-max pair edited in the inspector. It picks random values, interpolates
 * between its ends and maps values back to proportions.
 */
using System;
using UnityEngine;

[Serializable]
public struct FloatRange
{
	[SerializeField]
	private float _min;
	[SerializeField]
	private float _max;

	public float Min { get { return _min; } }
	public float Max { get { return _max; } }

	public FloatRange(float min, float max)
	{
		_min = min;
		_max = max;
	}

	public float ChooseRandom()
	{
		return UnityEngine.Random.Range(_min, _max);
	}

	public float GetValue(float t)
	{
		return Mathf.Lerp(_min, _max, t);
	}

	public float GetProportion(float value)
	{
		// The result is clamped to 0..1; equal ends give 0.
		return Mathf.InverseLerp(_min, _max, value);
	}

	public float Clamp(float value)
	{
		return value < _min ? _min : (value > _max ? _max : value);
	}
}
