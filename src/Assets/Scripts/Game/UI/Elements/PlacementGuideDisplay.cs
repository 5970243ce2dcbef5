/*
 * Places a UI element at a hex tile's screen position and fills it from a PlacementGuide's text,
 * icon and invalid flag. Each step of the index raises it by the spacing, so index 2 sits 80
 * pixels up.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlacementGuideDisplay : MonoBehaviour
{
	[SerializeField] private Text _text;
	[SerializeField] private Image _iconImage;
	[SerializeField] private GameObject _invalidIcon;
	// Screen distance between guides shown on the same tile
	[SerializeField] private float _spacing = 40f;

	public void Show(HexCoordinate coordinate, PlacementGuide guide, int index = 0)
	{
		transform.position = GameCamera.Instance.WorldToScreenPoint(coordinate.GetCartesian()) + new Vector3(0f, _spacing * index);
		_text.text = guide.Text;
		_iconImage.sprite = guide.Sprite;
		_invalidIcon.SetActive(guide.ShowInvalidIcon);
	}
}
