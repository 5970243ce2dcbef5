using UnityEngine;
using UnityEngine.UI;
#if UNITY_EDITOR
using UnityEditor;
#endif

public struct BuildingStatusIcon {
	
	private Sprite _sprite;
	private string _tooltipText;

	public BuildingStatusIcon(Sprite sprite, string tooltipText) {
		_sprite = sprite;
		_tooltipText = tooltipText;
	}

	public Sprite Sprite { get { return _sprite; } }
	public string TooltipText { get { return _tooltipText; } }
}
