using UnityEngine;

public static class GameObjectExtensions
{
	// The name without the "(Clone)" suffixes, i.e. the name of the prefab it was instantiated from.
	public static string GetSanitisedName(this GameObject gameObject)
	{
		return gameObject.name.Replace("(Clone)", string.Empty).Trim();
	}

	public static T GetOrAddComponent<T>(this GameObject gameObject) where T : Component
	{
		T component = gameObject.GetComponent<T>();
		return component != null ? component : gameObject.AddComponent<T>();
	}
}
