// Stand-in for the Unity engine: UnityEngine.Screen and UnityEngine.Cursor (a fixed 1920x1080 window).
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get { return 1920; } }
		public static int height { get { return 1080; } }
		// A headless run has no full-screen window (so the game's screen-edge scrolling stays off).
		public static bool fullScreen { get { return false; } }
	}

	public static class Cursor
	{
		private static Texture2D _texture;
		private static Vector2 _hotspot;
		private static CursorMode _mode;

		public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
		{
			_texture = texture;
			_hotspot = hotspot;
			_mode = cursorMode;
		}
	}
}
