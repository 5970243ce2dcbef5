/*
 * Shows the current research as an icon, a progress fill and a tooltip, and opens or closes the
 * tech tree panel on click. Update picks one of three states each frame: researching, able to
 * research but idle (the button pulses), or unable to research. _isOnTechTreePanel decides whether
 * a click hides or shows the panel and changes the tooltip wording.
 */
using UnityEngine;
using UnityEngine.UI;

public class TechTreeDisplay : ButtonBehaviour
{
    [SerializeField]
    private bool _isOnTechTreePanel = false;
    [SerializeField]
    private Image _fillImage = null;
    [SerializeField]
    private Image _iconImage = null;
    [SerializeField]
    private float _pulseRate = 1f;

    /// <summary>
    /// Both blocks start as copies of the button's colours; only the pulsing block's normal and
    /// highlighted colours are changed later.
    /// </summary>
    private ColorBlock _normalColourBlock;
    private ColorBlock _pulsingColourBlock;

    protected override void OnClick()
    {
        if (_isOnTechTreePanel)
        {
            SingletonBehaviour<UIManager>.Instance.TechTreePanel.Hide();
        }
        else
        {
            SingletonBehaviour<UIManager>.Instance.TechTreePanel.Show();
        }
    }

    public override void Awake()
    {
        base.Awake();

        _pulsingColourBlock = _button.colors;

        _normalColourBlock = _button.colors;
        _tooltip = GetComponent<Tooltip>();
    }

    private void Update()
    {
        // The question-mark icon stands in while nothing is being researched.
        _iconImage.sprite = SingletonBehaviour<TechManager>.Instance.IsCurrentlyResearching ? SingletonBehaviour<TechManager>.Instance.CurrentResearch.IconSprite : SingletonBehaviour<IconManager>.Instance.QuestionMarkIconSprite;

        if (SingletonBehaviour<TechManager>.Instance.IsCurrentlyResearching)
        {
            _button.colors = _normalColourBlock;
            _fillImage.fillAmount = SingletonBehaviour<TechManager>.Instance.CurrentResearch.ProportionComplete;

            // ProportionComplete is formatted with "P0", so 0.375 shows as a whole-number
            // percentage.
            _tooltip.Text = "Current Research: " + SingletonBehaviour<TechManager>.Instance.CurrentResearch.name + " (" + SingletonBehaviour<TechManager>.Instance.CurrentResearch.ProportionComplete.ToString("P0") + ")";
        }
        else if (SingletonBehaviour<TechManager>.Instance.CanDoResearch())
        {
            // Abs(sin) moves from 0 to 1 and back, blending the normal colour toward white; with
            // _pulseRate 1 one full pulse lasts about pi seconds. Unscaled time keeps it pulsing
            // whatever the game speed is.
            _pulsingColourBlock.normalColor = Color.Lerp(_normalColourBlock.normalColor, Color.white, Mathf.Abs(Mathf.Sin(Time.unscaledTime * _pulseRate)));
            _pulsingColourBlock.highlightedColor = _pulsingColourBlock.normalColor;
            _button.colors = _pulsingColourBlock;
            _fillImage.fillAmount = 0f;

            _tooltip.Text = _isOnTechTreePanel ? "No research selected!" : "No research selected!" + "\n(Open Tech Tree)";
        }
        else
        {
            _button.colors = _normalColourBlock;
            _fillImage.fillAmount = 0f;

            // Here research is not possible, so the button stays plain and the tooltip says why or
            // offers to open the tree.
            _tooltip.Text = _isOnTechTreePanel ? "No science producers" : "Open Tech Tree";
        }
    }
}
