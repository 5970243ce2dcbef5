// Stand-in for the Unity engine: UnityEngine.Object (destroyed objects equal null, Destroy waits for the end of the frame, Instantiate clones).
namespace UnityEngine
{
	public class Object
	{
		internal string _name = string.Empty;
		internal bool _destroyed;

		// On a component the name is its GameObject's name.
		public string name
		{
			get
			{
				Component component = this as Component;
				return component != null ? component._gameObject._name : _name;
			}
			set
			{
				Component component = this as Component;
				if (component != null)
				{
					component._gameObject._name = value;
				}
				else
				{
					_name = value;
				}
			}
		}

		public static bool operator ==(Object x, Object y)
		{
			if ((object)x == null || (object)y == null)
			{
				return IsDead(x) && IsDead(y);
			}
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		public override bool Equals(object other)
		{
			return (other == null || other is Object) && this == (Object)other;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			return _destroyed ? "null" : name + " (" + GetType().FullName + ")";
		}

		public static void Destroy(Object obj)
		{
			Engine.ScheduleDestroy(obj);
		}

		// Marks the root of the object's hierarchy to survive scene loads.
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject gameObject = target as GameObject ?? ((Component)target)._gameObject;
			gameObject._transform.Root._gameObject._dontDestroyOnLoad = true;
		}

		// At the original's world position and rotation, without a parent.
		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Cloner.Instantiate(original, false, Vector3.zero, Quaternion.identity);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Cloner.Instantiate(original, true, position, rotation);
		}

		// Components on active scene objects (prefabs are not in the scene).
		public static T FindObjectOfType<T>() where T : Object
		{
			T[] found = FindObjectsOfType<T>();
			return found.Length > 0 ? found[0] : null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			System.Collections.Generic.List<T> found = new System.Collections.Generic.List<T>();
			foreach (GameObject gameObject in Engine.SceneObjects)
			{
				if (!gameObject._destroyed && gameObject.activeInHierarchy)
				{
					foreach (Component component in gameObject._components)
					{
						T match = component as T;
						if ((object)match != null)
						{
							found.Add(match);
						}
					}
				}
			}
			return found.ToArray();
		}

		internal static bool IsDead(Object obj)
		{
			return (object)obj == null || obj._destroyed;
		}
	}
}
