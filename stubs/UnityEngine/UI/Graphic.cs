// Stand-in for the Unity engine's UI module: UnityEngine.UI.Graphic, MaskableGraphic, Image and Text (state only, nothing is drawn).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		[SerializeField] private Color _color = Color.white;

		public Color color { get { return _color; } set { _color = value; } }
	}

	public abstract class MaskableGraphic : Graphic
	{
	}

	public class Image : MaskableGraphic
	{
		[SerializeField] private Sprite _sprite;
		[SerializeField] private float _fillAmount = 1f;

		public Sprite sprite { get { return _sprite; } set { _sprite = value; } }
		public float fillAmount { get { return _fillAmount; } set { _fillAmount = Mathf.Clamp01(value); } }
	}

	public class Text : MaskableGraphic
	{
		[SerializeField] private string _text = string.Empty;

		public string text { get { return _text; } set { _text = value; } }
	}
}
