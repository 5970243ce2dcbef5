/*
 * Once the parent Monolith reports that it is activated, switches the building sprite to the
 * active image; this code never sets it back.
 */
using UnityEngine;

public class ZardimSprite : BuildingSprite
{
	[SerializeField] Sprite _activeSprite;

	Monolith _myMonolith = null;

	void Start()
	{
		_myMonolith = GetComponentInParent<Monolith>();
	}

	void Update()
	{
		if (_myMonolith != null && _myMonolith.IsActivated)
		{
			_buildingSpriteRenderer.sprite = _activeSprite;
		}
	}
}
