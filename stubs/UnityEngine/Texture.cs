// Stand-in for the Unity engine: UnityEngine.Texture, Texture2D and RenderTexture (blank placeholders with a size).
namespace UnityEngine
{
	public class Texture : Object
	{
		private readonly int _width;
		private readonly int _height;

		internal Texture(int width, int height)
		{
			_width = width;
			_height = height;
		}

		public int width { get { return _width; } }
		public int height { get { return _height; } }
	}

	public sealed class Texture2D : Texture
	{
		public Texture2D(int width, int height) : base(width, height)
		{
		}
	}

	public class RenderTexture : Texture
	{
		private RenderTexture(int width, int height) : base(width, height)
		{
		}

		public static RenderTexture active { get; set; }

		public static RenderTexture GetTemporary(int width, int height, int depthBuffer)
		{
			return new RenderTexture(width, height);
		}

		/// <summary>
		/// Does nothing here; Unity returns the texture to its temporary pool.
		/// </summary>
		public static void ReleaseTemporary(RenderTexture temp)
		{
		}
	}
}
