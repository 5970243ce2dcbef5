// Stand-in for the Unity engine: coroutines and what they can wait for.
using System;
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float _seconds;

		public WaitForSeconds(float seconds)
		{
			_seconds = seconds;
		}
	}

	// Polled once a frame until keepWaiting is false.
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }

		public bool MoveNext()
		{
			return keepWaiting;
		}

		public void Reset()
		{
		}
	}

	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		private readonly float _seconds;
		private float _until = -1f;

		public WaitForSecondsRealtime(float time)
		{
			_seconds = time;
		}

		public override bool keepWaiting
		{
			get
			{
				if (_until < 0f)
				{
					_until = Time.unscaledTime + _seconds;
				}
				bool wait = Time.unscaledTime < _until;
				if (!wait)
				{
					_until = -1f;
				}
				return wait;
			}
		}
	}

	// A running routine. What it yields decides when it goes on: null (or anything else) the next frame,
	// WaitForSeconds once scaled time has passed, a Coroutine or an IEnumerator (run as a nested coroutine) when that one ends.
	public sealed class Coroutine : YieldInstruction
	{
		private readonly MonoBehaviour _owner;
		private readonly IEnumerator _routine;
		private object _wait;
		private float _resumeAt;
		private int _frame;
		private Coroutine _waiter;
		internal bool _done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			_owner = owner;
			_routine = routine;
		}

		internal bool Ready
		{
			get { return !(_wait is Coroutine) && Engine.Frame > _frame && (!(_wait is WaitForSeconds) || Time.time >= _resumeAt); }
		}

		internal void Step()
		{
			_frame = Engine.Frame;
			bool running;
			try
			{
				running = _routine.MoveNext();
			}
			catch (Exception e)
			{
				Engine.LogException(e);
				running = false;
			}
			if (_done)
			{
				return;
			}
			if (!running)
			{
				_done = true;
				_owner._coroutines.Remove(this);
				if (_waiter != null && !_waiter._done)
				{
					_waiter.Step();
				}
				return;
			}
			_wait = _routine.Current;
			if (_wait is WaitForSeconds delay)
			{
				_resumeAt = Time.time + delay._seconds;
			}
			if (_wait is IEnumerator nested)
			{
				Coroutine child = new Coroutine(_owner, nested);
				_owner._coroutines.Add(child);
				Engine.Coroutines.Add(child);
				_wait = child;
				child.Step();
			}
			Coroutine awaited = _wait as Coroutine;
			if (awaited != null)
			{
				if (awaited._done)
				{
					_wait = null;
				}
				else
				{
					awaited._waiter = this;
				}
			}
		}
	}
}
