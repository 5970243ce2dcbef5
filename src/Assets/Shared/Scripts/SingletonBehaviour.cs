using UnityEngine;

/// <summary>
/// A behaviour placed once in a scene, reachable through 'Instance'.
/// </summary>
public class SingletonBehaviour<T> : MonoBehaviour where T : SingletonBehaviour<T>
{
	private static T _instance;

	/// <summary>
	/// The registered instance, or the one in the loaded scenes if its 'Awake' has not run yet.
	/// </summary>
	public static T Instance
	{
		get
		{
			if (_instance == null)
				_instance = FindObjectOfType<T>();
			return _instance;
		}
	}

	public static bool HasInstance { get { return Instance != null; } }

	public virtual void Awake()
	{
		// Only an instance that survived the scene load (DontDestroyOnLoad) can still be alive here: keep it.
		if (_instance != null && _instance != this)
		{
			gameObject.SetActive(false);
			Destroy(gameObject);
			return;
		}

		_instance = (T)this;
	}

	public virtual void OnDestroy()
	{
		if (_instance == this)
			_instance = null;
	}
}
