// Stand-in for the Unity engine: UnityEngine.KeyCode (Unity's numeric values; the keys the game reads).
namespace UnityEngine
{
	public enum KeyCode
	{
		Escape = 27,
		Space = 32,
		A = 97, C = 99, F = 102, G, I = 105, M = 109, N, O, Q = 113, S = 115, T, U, Y = 121, Z,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
		Home = 278,
		LeftShift = 304,
		Mouse0 = 323
	}
}
