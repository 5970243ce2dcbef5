using UnityEngine;

/// <summary>
/// A single asset in a Resources folder, reachable through 'Instance'.
/// </summary>
public class ScriptableObjectSingleton<T> : ScriptableObject where T : ScriptableObjectSingleton<T>
{
	private static T _instance;

	public static T Instance
	{
		get
		{
			if (_instance == null)
				_instance = Resources.Load<T>(typeof(T).Name);
			return _instance;
		}
	}
}
