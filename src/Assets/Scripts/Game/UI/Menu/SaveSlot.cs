/*
 * One save slot button. Setup reads the slot's save metadata, when a file exists, into date, play
 * time, monolith and tile labels; otherwise it shows EMPTY. A click either overwrites the slot
 * with the current game and refreshes it, or loads the save through SceneLoader.
 */
using UnityEngine;
using UnityEngine.UI;

public class SaveSlot : ButtonBehaviour
{
	[SerializeField] private Text _slotNumberText;
	[SerializeField] private Text _mainText;

	[SerializeField] private Text _playTimeText;
	[SerializeField] private Text _monolithsText;
	[SerializeField] private Text _tilesText;
	[SerializeField] private GameObject _statNameParent;
	[SerializeField] private GameObject _statParent;

	/// <summary>
	/// Null when the slot has no file; OnClick checks this to decide whether to delete before
	/// saving and whether loading is allowed.
	/// </summary>
	private SaveMetadata? _save;

	private bool _clickToSave;
	private string _saveFileName;
	private int _slotNumber;

	/// <summary>
	/// This is never assigned here, so it stays false for metadata reads, saves and loads.
	/// </summary>
	private bool _humanReadable;

	public void Setup(string saveFileName, int slotNumber, bool saving)
	{
		_saveFileName = saveFileName;

		_slotNumberText.text = "Slot " + slotNumber;
		_slotNumber = slotNumber;

		_clickToSave = saving;

		if (!string.IsNullOrEmpty(saveFileName) && SaveSystem.SaveFileExists(saveFileName))
		{
			_save = SaveSystem.GetSaveMetadata(saveFileName, _humanReadable);
			_mainText.text = _save.Value.SaveTime.ToString("yy/MM/dd                 HH:mm");

			_playTimeText.text = StringUtils.GetTimeString(_save.Value.PlayDuration);
			_monolithsText.text = _save.Value.NumConnectedMonoliths.ToString();
			_tilesText.text = _save.Value.NumTiles.ToString();

			_button.interactable = true;
			_statNameParent.gameObject.SetActive(true);
			_statParent.gameObject.SetActive(true);
		}
		else
		{
			_save = null;
			_mainText.text = "EMPTY";
			// An empty slot can be clicked only when saving, since loading needs an existing file.
			_button.interactable = saving;

			_statNameParent.gameObject.SetActive(false);
			_statParent.gameObject.SetActive(false);
		}

		// Grey text marks a slot that cannot be clicked.
		_mainText.color = _button.interactable ? Color.white : Color.gray;
	}

	protected override void OnClick()
	{
		if (_clickToSave)
		{
			// Any existing file is deleted before the new one is written.
			if (_save != null)
			{
				SaveSystem.DeleteSaveFile(_saveFileName);
			}
			SaveSystem.SaveGameToFile(_saveFileName, _humanReadable);

			// Re-running Setup re-reads the metadata, so the labels show the save just written.
			Setup(_saveFileName, _slotNumber, _clickToSave);
		}
		else
		{
			if (_save != null)
			{
				SceneLoader.Instance.LoadSceneFromSaveFile(_saveFileName, _humanReadable);
			}
		}
	}
}
