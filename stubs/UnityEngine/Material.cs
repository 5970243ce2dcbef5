// Stand-in for the Unity engine: UnityEngine.Material and UnityEngine.Shader (state only, nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		private readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();
		private Vector2 _mainTextureOffset;

		public Material(Shader shader)
		{
			name = shader.name;
		}

		public Material(Material source)
		{
			name = source.name;
			_colors = new Dictionary<string, Color>(source._colors);
			_mainTextureOffset = source._mainTextureOffset;
		}

		public Vector2 mainTextureOffset { get { return _mainTextureOffset; } set { _mainTextureOffset = value; } }

		public void SetColor(string name, Color value)
		{
			_colors[name] = value;
		}

		public Color GetColor(string name)
		{
			Color value;
			_colors.TryGetValue(name, out value);
			return value;
		}

		public bool SetPass(int pass)
		{
			return true;
		}
	}

	public sealed class Shader : Object
	{
		private Shader(string name)
		{
			this.name = name;
		}

		public static Shader Find(string name)
		{
			// Always returns a new Shader with the given name, whereas Unity returns null when no
			// shader of that name exists.
			return new Shader(name);
		}
	}
}
