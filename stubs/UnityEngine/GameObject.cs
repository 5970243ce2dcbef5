// Stand-in for the Unity engine: UnityEngine.GameObject (components, activation, component queries).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> _components = new List<Component>();
		internal Transform _transform;
		internal bool _activeSelf = true;
		internal bool _isPrefab;
		internal bool _dontDestroyOnLoad;

		// Passing typeof(RectTransform) gives the object a RectTransform instead of a Transform.
		public GameObject(string name, params Type[] components)
		{
			_name = name;
			_isPrefab = Engine.PrefabDepth > 0;
			SetTransform(new Transform());
			if (!_isPrefab)
			{
				Engine.SceneObjects.Add(this);
			}
			foreach (Type type in components)
			{
				AddComponent(type);
			}
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return _transform; } }
		/// <summary>
		/// This stub stores any int. Unity accepts only layers 0 to 31 and logs an error for other
		/// values.
		/// </summary>
		public int layer { get; set; }
		public bool activeSelf { get { return _activeSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = _transform; t != null; t = t._parent)
				{
					if (!t._gameObject._activeSelf)
					{
						return false;
					}
				}
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (_activeSelf != value)
			{
				bool wasActive = activeInHierarchy;
				_activeSelf = value;
				Engine.ActivationChanged(this, wasActive);
			}
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		// Adds the components named by [RequireComponent] first; Awake and OnEnable run at once on an active scene object.
		public Component AddComponent(Type componentType)
		{
			if (typeof(Transform).IsAssignableFrom(componentType))
			{
				if (componentType == typeof(RectTransform) && !(_transform is RectTransform))
				{
					_transform.MoveTo(new RectTransform());
				}
				return _transform;
			}
			foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type required in new[] { require.m_Type0, require.m_Type1, require.m_Type2 })
				{
					if (required != null && !required.IsAbstract && GetComponent(required) == null)
					{
						AddComponent(required);
					}
				}
			}
			Component component = (Component)Activator.CreateInstance(componentType, true);
			component._gameObject = this;
			_components.Add(component);
			if (Engine.IsLive(this) && activeInHierarchy)
			{
				Engine.Awaken(component);
			}
			return component;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component component in _components)
			{
				if (type.IsInstanceOfType(component))
				{
					return component;
				}
			}
			return null;
		}

		public T GetComponent<T>()
		{
			foreach (Component component in _components)
			{
				if (component is T match)
				{
					return match;
				}
			}
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			List<T> found = new List<T>();
			Collect(found, false, false, false);
			return found.ToArray();
		}

		// Depth first, this object first; without includeInactive inactive objects are skipped.
		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			List<T> found = new List<T>();
			if (includeInactive || activeInHierarchy)
			{
				Collect(found, includeInactive, true, true);
			}
			return found.Count > 0 ? found[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> found = new List<T>();
			if (includeInactive || activeInHierarchy)
			{
				Collect(found, includeInactive, true, false);
			}
			return found.ToArray();
		}

		// This object, then its ancestors; as in Unity only active objects are searched.
		internal T GetComponentInParent<T>()
		{
			for (Transform t = _transform; t != null; t = t._parent)
			{
				if (t._gameObject.activeInHierarchy)
				{
					T match = t._gameObject.GetComponent<T>();
					if (match != null)
					{
						return match;
					}
				}
			}
			return default(T);
		}

		internal void SetTransform(Transform transform)
		{
			transform._gameObject = this;
			_transform = transform;
			if (_components.Count == 0)
			{
				_components.Add(transform);
			}
			else
			{
				_components[0] = transform;
			}
		}

		private void Collect<T>(List<T> found, bool includeInactive, bool children, bool firstOnly)
		{
			foreach (Component component in _components)
			{
				if (component is T match)
				{
					found.Add(match);
					if (firstOnly)
					{
						return;
					}
				}
			}
			if (children)
			{
				foreach (Transform child in _transform._children)
				{
					if (includeInactive || child._gameObject._activeSelf)
					{
						child._gameObject.Collect(found, includeInactive, true, firstOnly);
						if (firstOnly && found.Count > 0)
						{
							return;
						}
					}
				}
			}
		}
	}
}
