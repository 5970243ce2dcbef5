using UnityEngine;

/// <summary>
/// A behaviour that creates itself on first use and survives scene loads.
/// </summary>
public class AutoSingletonBehaviour<T> : MonoBehaviour where T : AutoSingletonBehaviour<T>
{
	private static T _instance;

	public static T Instance
	{
		get
		{
			EnsureInstanceExists();
			return _instance;
		}
	}

	public static void EnsureInstanceExists()
	{
		if (_instance == null)
			_instance = FindObjectOfType<T>();

		if (_instance == null)
		{
			GameObject instanceObject = new GameObject(typeof(T).Name);
			DontDestroyOnLoad(instanceObject);
			_instance = instanceObject.AddComponent<T>();
		}
	}

	public virtual void Awake()
	{
		_instance = (T)this;
	}
}
