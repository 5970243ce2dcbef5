using UnityEngine;
using UnityEngine.UI;

public abstract class ButtonBehaviour : MonoBehaviour
{
	protected Button _button;
	protected Text _text;
	protected Tooltip _tooltip;

	public virtual void Awake()
	{
		_button = GetComponent<Button>();
		_text = GetComponentInChildren<Text>();
		_tooltip = GetComponent<Tooltip>();

		_button.onClick.AddListener(OnButtonClicked);
	}

	private void OnButtonClicked()
	{
		// The click sound belongs to the game scene's UI
		if (UIManager.HasInstance)
			UIManager.Instance.PlayButtonClick();

		OnClick();
	}

	protected abstract void OnClick();
}
