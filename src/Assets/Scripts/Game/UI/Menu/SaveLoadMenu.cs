/*
 * Menu used for both saving and loading. On the first show it builds a pool of save slot entries;
 * on every show it sets up each slot with file name SlotN, and its MenuType decides whether clicks
 * save.
 */
using UnityEngine;
using UnityEngine.UI;

public class SaveLoadMenu : Menu
{
	[SerializeField] private GameObject _saveSlotPrefab;
	[SerializeField] private Transform _saveSlotParent;
	[SerializeField] private int _numSaveSlots = 5;
	private ChildPool<SaveSlot> _saveSlots;

	public override void OnShow()
	{
		base.OnShow();

		if (_saveSlots == null)
		{
			_saveSlots = new ChildPool<SaveSlot>(_saveSlotParent, _saveSlotPrefab, 5);
			_saveSlots.SetElementCount(_numSaveSlots);
		}

		// Slots are numbered from 1, so pool index 0 becomes Slot1.
		for (int i = 1; i <= _numSaveSlots; i++)
		{
			_saveSlots[i - 1].Setup("Slot" + i, i, _menuType == MenuType.SaveMenu);
		}
	}
}
