using UnityEngine;

public static class Mouse
{
	public enum Button
	{
		Left = 0,
		Right = 1,
		Middle = 2
	}

	/// <summary>
	/// Cursor position in screen pixels.
	/// </summary>
	public static Vector3 Position { get { return Input.mousePosition; } }

	/// <summary>
	/// Point of the world plane (z = 0) under the cursor, seen through the main camera.
	/// </summary>
	public static Vector3 WorldPosition
	{
		get
		{
			Vector3 position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			position.z = 0f;
			return position;
		}
	}

	public static float ScrollwheelDelta { get { return Input.mouseScrollDelta.y; } }

	public static bool GetButton(Button button)
	{
		return Input.GetMouseButton((int)button);
	}

	public static bool GetButtonDown(Button button)
	{
		return Input.GetMouseButtonDown((int)button);
	}

	public static bool GetButtonUp(Button button)
	{
		return Input.GetMouseButtonUp((int)button);
	}
}
