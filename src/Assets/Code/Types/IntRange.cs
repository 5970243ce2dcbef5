/*
 * Serialisable integer range whose random pick can return either end, so 1..3 gives 1, 2 or 3.
 */
using System;
using UnityEngine;

[Serializable]
public struct IntRange
{
	[SerializeField]
	private int _min;
	[SerializeField]
	private int _max;

	public int Min { get { return _min; } }

	public IntRange(int min, int max)
	{
		_min = min;
		_max = max;
	}

	// Inclusive of both ends.
	public int ChooseRandom()
	{
		return UnityEngine.Random.Range(_min, _max + 1);
	}
}
