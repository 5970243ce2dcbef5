using UnityEngine;
using UnityEngine.UI;
#if UNITY_EDITOR
using UnityEditor;
#endif

public class BuildingStatusIconDisplay : MonoBehaviour {
	[SerializeField] private Image _iconImage;
	private Tooltip _tooltip;

	private void Awake() {
		_tooltip = GetComponentInChildren<Tooltip>();
	}

	public void Setup(BuildingStatusIcon statusIcon) {
		_iconImage.sprite = statusIcon.Sprite;
		_tooltip.Text = statusIcon.TooltipText;
	}
}
