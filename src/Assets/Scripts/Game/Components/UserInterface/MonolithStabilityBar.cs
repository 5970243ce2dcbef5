/*
 * Slider bar that each frame mirrors MonolithManager's remaining stability as slider value, image
 * fill, good/bad colour and a time label; OnValueChanged ignores changes to the slider.
 */
using UnityEngine;
using UnityEngine.UI;

public class MonolithStabilityBar : SliderBehaviour
{
	[SerializeField] private Image _fillImage;
	[SerializeField] private Text _timeText;

	protected override void OnValueChanged()
	{

	}

	private void Update()
	{
		// Sandbox mode pins the bar to full with a zero time label.
		if (AutoSingletonBehaviour<GameSession>.Instance.IsSandbox)
		{
			_fillImage.fillAmount = 1f;
			_fillImage.color = UIManager.Instance.GetGoodBadColour(1);
			_timeText.text = StringUtils.GetTimeString(0);
			_slider.value = 1;
		}
		else
		{
			_slider.value = MonolithManager.Instance.StabilityProportionRemaining;
			_fillImage.fillAmount = MonolithManager.Instance.StabilityProportionRemaining;
			_fillImage.color = UIManager.Instance.GetGoodBadColour(MonolithManager.Instance.StabilityProportionRemaining);
			_timeText.text = StringUtils.GetTimeString(MonolithManager.Instance.StabilityTimeRemaining);
		}
	}
}
