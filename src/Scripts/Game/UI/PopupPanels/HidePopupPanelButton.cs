/// <summary>
/// Button that hides the PopupPanel found on itself or its parents, looked up once in Awake.
/// </summary>
public class HidePopupPanelButton : ButtonBehaviour
{
    private PopupPanel _panel;

    public override void Awake()
    {
        base.Awake ();
        _panel = GetComponentInParent<PopupPanel> ();
    }

    protected override void OnClick()
    {
        _panel.Hide ();
    }
}
