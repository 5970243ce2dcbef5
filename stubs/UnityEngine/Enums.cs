// Stand-in for the Unity engine: small UnityEngine enums (Unity's values).
namespace UnityEngine
{
	[System.Flags]
	public enum EventModifiers
	{
		None = 0
	}

	public enum CursorMode
	{
		Auto = 0
	}

	public enum CameraClearFlags
	{
		Skybox = 1,
		Nothing = 4
	}

	public enum AudioRolloffMode
	{
		Logarithmic = 0
	}
}
