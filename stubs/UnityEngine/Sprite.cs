// Stand-in for the Unity engine: UnityEngine.Sprite (a blank placeholder with a non-zero size) and UnityEngine.Rect.
namespace UnityEngine
{
	public sealed class Sprite : Object
	{
		private Bounds _bounds;

		private Sprite()
		{
		}

		public Bounds bounds { get { return _bounds; } }

		/// <summary>
		/// Texture and pivot are ignored here; in Unity the pivot shifts the bounds.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
		{
			Sprite sprite = new Sprite();
			sprite._bounds = new Bounds(new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0.2f));
			return sprite;
		}
	}

	public struct Rect
	{
		private readonly float _width;
		private readonly float _height;

		public Rect(float x, float y, float width, float height)
		{
			_width = width;
			_height = height;
		}

		internal float width { get { return _width; } }
		internal float height { get { return _height; } }
	}
}
