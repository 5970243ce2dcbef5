using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base for slider handlers; subclasses read the new value from _slider, since it is not passed in.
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
