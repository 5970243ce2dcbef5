using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InfoPanelCapabilitySection : InfoPanelSection
{
	// Row: a Text for the capability, with a child Image (and Tooltip) for its sprite.
	[SerializeField] private GameObject _capabilityPrefab;

	private ChildPool<Text> _rows;
	private SelectableObject _targetObject;

	private void Awake()
	{
		_rows = new ChildPool<Text>(transform, _capabilityPrefab);
	}

	public override void SetTargetObject(SelectableObject targetObject)
	{
		_targetObject = targetObject;
	}

	public void ClearTargetObject()
	{
		_targetObject = null;
	}

	private void Update()
	{
		List<ObjectCapability> capabilities = _targetObject != null ? _targetObject.GetCapabilities() : null;
		_rows.SetElementCount(capabilities != null ? capabilities.Count : 0);

		for (int i = 0; i < _rows.ElementCount; i++)
		{
			ObjectCapability capability = capabilities[i];
			_rows[i].text = (capability.SpriteReplacesBullet ? string.Empty : "• ") + capability.Text;
			_rows[i].color = capability.TextColour;

			Image spriteImage = _rows[i].GetComponentInChildren<Image>(true);
			spriteImage.gameObject.SetActive(capability.HasSprite);
			spriteImage.sprite = capability.Sprite;
			spriteImage.GetComponent<Tooltip>().Text = capability.SpriteTooltipText;
		}
	}
}
