// Stand-in for the Unity engine: UnityEngine.Renderer and its kinds. Nothing is drawn; the renderers keep their state.
namespace UnityEngine
{
	public class Renderer : Component
	{
		[SerializeField] private bool _enabled = true;
		[SerializeField] private Material _material;
		[SerializeField] private int _sortingLayerID;
		[SerializeField] private int _sortingOrder;
		private bool _ownsMaterial;

		public bool enabled { get { return _enabled; } set { _enabled = value; } }
		public int sortingLayerID { get { return _sortingLayerID; } set { _sortingLayerID = value; } }
		public int sortingOrder { get { return _sortingOrder; } set { _sortingOrder = value; } }

		// As in Unity, reading `material` gives this renderer its own copy of the shared material.
		public Material material
		{
			get
			{
				if (!_ownsMaterial && _material != null)
				{
					_material = new Material(_material);
					_ownsMaterial = true;
				}
				return _material;
			}
		}
	}

	public sealed class SpriteRenderer : Renderer
	{
		[SerializeField] private Sprite _sprite;
		[SerializeField] private Color _color = Color.white;

		public Sprite sprite { get { return _sprite; } set { _sprite = value; } }
		public Color color { get { return _color; } set { _color = value; } }
	}

	public class MeshRenderer : Renderer
	{
	}

	public sealed class ParticleSystemRenderer : Renderer
	{
	}
}
