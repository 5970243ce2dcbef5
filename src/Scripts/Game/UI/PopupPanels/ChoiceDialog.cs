using UnityEngine;
using UnityEngine.UI;

// A message the player must acknowledge with its one button (a HidePopupPanelButton); right click and Escape do not close it.
public class ChoiceDialog : PopupPanel
{
	[SerializeField] private Text _messageText;
	[SerializeField] private Text _buttonText;

	public void Show(string message, string buttonText)
	{
		_messageText.text = message;
		_buttonText.text = buttonText;
		OnShow();
	}
}
