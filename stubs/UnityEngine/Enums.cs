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
		Auto = 0,
		ForceSoftware = 1
	}

	public enum CameraClearFlags
	{
		Skybox = 1,
		SolidColor = 2,
		Depth = 3,
		Nothing = 4
	}

	public enum AudioRolloffMode
	{
		Logarithmic = 0,
		Linear = 1,
		Custom = 2
	}
}
