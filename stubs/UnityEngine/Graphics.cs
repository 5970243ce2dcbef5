// Stand-in for the Unity engine: UnityEngine.GL, Graphics and Gizmos. Nothing is drawn headless, so these do nothing.
namespace UnityEngine
{
	public sealed class GL
	{
		public const int TRIANGLES = 4;

		public static void PushMatrix()
		{
		}

		public static void PopMatrix()
		{
		}

		public static void Begin(int mode)
		{
		}

		public static void End()
		{
		}

		public static void Color(Color c)
		{
		}

		public static void Vertex(Vector3 v)
		{
		}

		public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor)
		{
		}
	}

	public static class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest, Material mat)
		{
		}
	}

	public static class Gizmos
	{
		/// <summary>
		/// Starts zeroed here; Unity's starts white.
		/// </summary>
		public static Color color { get; set; }

		public static void DrawLine(Vector3 from, Vector3 to)
		{
		}
	}
}
