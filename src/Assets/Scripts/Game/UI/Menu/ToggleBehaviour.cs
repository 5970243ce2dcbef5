using UnityEngine;
using UnityEngine.UI;

public abstract class ToggleBehaviour : MonoBehaviour
{
	protected Toggle _toggle;

	/// <summary>
	/// Overrides must call this, or _toggle stays null and OnEnable throws.
	/// </summary>
	public virtual void Awake()
	{
		_toggle = GetComponent<Toggle>();
		_toggle.onValueChanged.AddListener(OnValueChanged);
	}

	private void OnEnable()
	{
		// Whatever the toggle shows when it appears is what applies
		OnValueChanged(_toggle.isOn);
	}

	protected abstract void OnValueChanged(bool value);
}
