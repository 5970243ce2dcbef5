// Stand-in for the Unity engine: UnityEngine.Component, Behaviour, MonoBehaviour and ScriptableObject.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject _gameObject;
		internal bool _awoken;
		internal bool _started;
		internal bool _onEnableSent;

		public GameObject gameObject { get { return _gameObject; } }
		public Transform transform { get { return _gameObject._transform; } }

		public T GetComponent<T>()
		{
			return _gameObject.GetComponent<T>();
		}

		public T[] GetComponents<T>()
		{
			return _gameObject.GetComponents<T>();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			return _gameObject.GetComponentInChildren<T>(includeInactive);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return _gameObject.GetComponentsInChildren<T>(includeInactive);
		}

		public T GetComponentInParent<T>()
		{
			return _gameObject.GetComponentInParent<T>();
		}
	}

	public class Behaviour : Component
	{
		internal bool _enabled = true;

		// Sends OnEnable/OnDisable on an active, awakened object; Update stops while disabled (coroutines go on).
		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled != value)
				{
					_enabled = value;
					Engine.EnabledChanged(this);
				}
			}
		}

		public bool isActiveAndEnabled { get { return _enabled && _gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal readonly List<Coroutine> _coroutines = new List<Coroutine>();

		// Runs the routine up to its first yield now; the rest runs each frame after Update.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!_gameObject.activeInHierarchy || _gameObject._isPrefab)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine coroutine = new Coroutine(this, routine);
			_coroutines.Add(coroutine);
			Engine.Coroutines.Add(coroutine);
			coroutine.Step();
			return coroutine;
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null)
			{
				routine._done = true;
				_coroutines.Remove(routine);
			}
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine coroutine in _coroutines)
			{
				coroutine._done = true;
			}
			_coroutines.Clear();
		}
	}

	public class ScriptableObject : Object
	{
		// As Unity does for a new ScriptableObject: Awake, then OnEnable.
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			T instance = (T)System.Activator.CreateInstance(typeof(T), true);
			Engine.Send(instance, "Awake");
			Engine.Send(instance, "OnEnable");
			return instance;
		}
	}
}
