// Stand-in for the Unity engine: UnityEngine.Events (runtime listeners only; Invoke calls those present when it starts).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public delegate void UnityAction<T0>(T0 arg0);

	public abstract class UnityEventBase
	{
		internal readonly List<Delegate> _listeners = new List<Delegate>();
	}

	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call)
		{
			_listeners.Add(call);
		}

		/// <summary>
		/// Invoke is internal in this stub; in Unity it is public.
		/// </summary>
		internal void Invoke()
		{
			foreach (UnityAction call in _listeners.ToArray())
			{
				call();
			}
		}
	}

	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call)
		{
			_listeners.Add(call);
		}

		public void Invoke(T0 arg0)
		{
			foreach (UnityAction<T0> call in _listeners.ToArray())
			{
				call(arg0);
			}
		}
	}
}
