/*
 * Popup that fills in its message and its single button label, then shows itself through
 * PopupPanel's OnShow.
 */
using UnityEngine;
using UnityEngine.UI;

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
