/// <summary>
/// Closes the TutorialPanel found among its parents, cached in Awake, when clicked.
/// </summary>
public class HideTutorialPanelButton : ButtonBehaviour
{
    private TutorialPanel _panel;

    public override void Awake()
    {
        base.Awake();
        _panel = GetComponentInParent<TutorialPanel>();
    }

    protected override void OnClick()
    {
        _panel.Hide();
    }
}
