// Stand-in for the Unity engine's UI module: UnityEngine.UI.Selectable, ColorBlock and Button (state only).
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public struct ColorBlock
	{
		private Color _normalColor;
		private Color _highlightedColor;
		private Color _pressedColor;
		private Color _disabledColor;

		internal static ColorBlock Default
		{
			get
			{
				ColorBlock block;
				block._normalColor = Color.white;
				block._highlightedColor = new Color(0.9607843f, 0.9607843f, 0.9607843f);
				block._pressedColor = new Color(0.78431374f, 0.78431374f, 0.78431374f);
				block._disabledColor = new Color(0.78431374f, 0.78431374f, 0.78431374f, 0.5019608f);
				return block;
			}
		}

		public Color normalColor { get { return _normalColor; } set { _normalColor = value; } }
		public Color highlightedColor { get { return _highlightedColor; } set { _highlightedColor = value; } }
		public Color pressedColor { get { return _pressedColor; } set { _pressedColor = value; } }
		public Color disabledColor { get { return _disabledColor; } set { _disabledColor = value; } }
	}

	public class Selectable : UIBehaviour
	{
		[SerializeField] private bool _interactable = true;
		[SerializeField] private ColorBlock _colors = ColorBlock.Default;

		public bool interactable { get { return _interactable; } set { _interactable = value; } }
		public ColorBlock colors { get { return _colors; } set { _colors = value; } }
	}

	public class Button : Selectable
	{
		/// <summary>
		/// Nothing in this stub invokes onClick, whereas Unity's Button raises it on a pointer
		/// click or a submit.
		/// </summary>
		private readonly ButtonClickedEvent _onClick = new ButtonClickedEvent();

		public ButtonClickedEvent onClick { get { return _onClick; } }

		public class ButtonClickedEvent : UnityEvent
		{
		}
	}
}
