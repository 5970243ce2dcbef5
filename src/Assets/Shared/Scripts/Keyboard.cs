using UnityEngine;

/// <summary>
/// Thin wrapper over Unity's Input key queries, so keyboard reads go through one place.
/// </summary>
public static class Keyboard
{
	public static bool GetKey(KeyCode key)
	{
		return Input.GetKey(key);
	}

	public static bool GetKeyDown(KeyCode key)
	{
		return Input.GetKeyDown(key);
	}

	public static bool GetKeyUp(KeyCode key)
	{
		return Input.GetKeyUp(key);
	}
}
