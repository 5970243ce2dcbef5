using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base for a UI slider: reacts to value changes of the Slider on the same GameObject.
/// </summary>
public abstract class SliderBehaviour : MonoBehaviour
{
	protected Slider _slider;

	public virtual void Awake()
	{
		_slider = GetComponent<Slider>();
		_slider.onValueChanged.AddListener(value => OnValueChanged());
	}

	protected abstract void OnValueChanged();
}
