/*
 * HUD button that each frame shows monolith stability as fill and colour, an activated/required
 * count and a tooltip with stability, time left and activations; clicking it opens the tutorial
 * panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class MonolithDisplayButton : ButtonBehaviour
{
	[SerializeField] private Image _fillImage;
	[SerializeField] private Text _numMonolithsText;

	private void Update()
	{
		if (GameSession.Instance.IsSandbox)
		{
			// Deactivating stops later Updates, but this frame's values are still written below.
			gameObject.SetActive(false);
		}
		_fillImage.fillAmount = MonolithManager.Instance.StabilityProportionRemaining;
		_fillImage.color = UIManager.Instance.GetGoodBadColour(MonolithManager.Instance.StabilityProportionRemaining);
		_numMonolithsText.text = MonolithManager.Instance.NumMonolithsActivated + "/" + MonolithManager.Instance.NumMonolithsRequired;
		_tooltip.Text = "Island stability:\t" + MonolithManager.Instance.StabilityProportionRemaining.ToString("P0") + "\n" +
						"Time until destabilization:\t" + StringUtils.GetTimeString(MonolithManager.Instance.StabilityTimeRemaining) + "\n" +
						"Zardim activated:\t" + MonolithManager.Instance.NumMonolithsActivated;
	}

	protected override void OnClick()
	{
		UIManager.Instance.ShowTutorialPanel();
	}
}
