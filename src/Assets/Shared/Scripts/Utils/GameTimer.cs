/*
 * Measures elapsed game time or real time against a duration, with pause and resume. Elapsed time
 * is kept as a stored total from earlier runs plus the span since the last Start, worked out when
 * read, so nothing needs a per-frame update. Pause folds the running span into the stored total,
 * and Reset clears it.
 */
using UnityEngine;

public class GameTimer
{
	private float _duration;
	private bool _useUnscaledTime;
	private float _elapsedBeforeStart;
	private float _startTime;
	private bool _isRunning;
	private bool _isPaused;

	private float Now { get { return _useUnscaledTime ? Time.unscaledTime : Time.time; } }
	/// <summary>
	/// Example: Start at 10 and Pause at 13 stores 3; Start again at 20, and at 22 the elapsed time
	/// is 3 + 2 = 5.
	/// </summary>
	private float TimeElapsed { get { return _elapsedBeforeStart + (_isRunning ? Now - _startTime : 0f); } }

	public bool IsRunning { get { return _isRunning; } }
	public bool IsPaused { get { return _isPaused; } }
	/// <summary>
	/// A duration of zero or less counts as finished even before Start is called.
	/// </summary>
	public bool HasFinished { get { return TimeElapsed >= _duration; } }
	/// <summary>
	/// A duration of zero or less reports fully elapsed instead of dividing by it.
	/// </summary>
	public float ProportionElapsed { get { return _duration > 0f ? Mathf.Clamp01(TimeElapsed / _duration) : 1f; } }
	public float ProportionRemaining { get { return 1f - ProportionElapsed; } }

	public GameTimer(float duration, bool useUnscaledTime)
	{
		_duration = duration;
		_useUnscaledTime = useUnscaledTime;
	}

	public void Start()
	{
		// Calling Start while already running keeps the original start time.
		if (!_isRunning)
		{
			_startTime = Now;
			_isRunning = true;
			_isPaused = false;
		}
	}

	public void Pause()
	{
		if (_isRunning)
		{
			_elapsedBeforeStart = TimeElapsed;
			_isRunning = false;
			_isPaused = true;
		}
	}

	/// <summary>
	/// The duration is kept; the timer stays stopped until Start is called again.
	/// </summary>
	public void Reset()
	{
		_elapsedBeforeStart = 0f;
		_isRunning = false;
		_isPaused = false;
	}

	public void SetDuration(float duration)
	{
		// Takes effect at once against the time already elapsed, so a shorter duration can finish
		// a running timer.
		_duration = duration;
	}
}
