/*
 * Measures time since a start point against a length, in either scaled or unscaled game time.
 */
using UnityEngine;

public class Duration
{
	private float _duration;
	private bool _useUnscaledTime;
	private float _startTime;

	private float Now { get { return _useUnscaledTime ? Time.unscaledTime : Time.time; } }

	public float TimeElapsed { get { return Now - _startTime; } }
	public bool HasElapsed { get { return TimeElapsed >= _duration; } }
	public float ProportionElapsed { get { return _duration > 0f ? Mathf.Clamp01(TimeElapsed / _duration) : 1f; } }
	public float ProportionRemaining { get { return 1f - ProportionElapsed; } }

	public Duration(float duration, bool useUnscaledTime = false, bool isFinished = false)
	{
		_duration = duration;
		_useUnscaledTime = useUnscaledTime;
		// A start at negative infinity means the duration counts as already elapsed, with a
		// proportion of 1.
		_startTime = isFinished ? float.NegativeInfinity : Now;
	}

	public void Set(float duration)
	{
		// Only the length changes; the start time is kept.
		_duration = duration;
	}

	public void Reset()
	{
		_startTime = Now;
	}
}
