// Stand-in for the Unity engine: small UnityEngine enums (Unity's values).
namespace UnityEngine
{
	/// <summary>
	/// Unity defines modifier flags here; this stub has none.
	/// </summary>
	[System.Flags]
	public enum EventModifiers
	{
	}

	public enum CursorMode
	{
		Auto = 0
	}

	public enum CameraClearFlags
	{
		Nothing = 4
	}

	public enum AudioRolloffMode
	{
		Logarithmic = 0
	}
}
