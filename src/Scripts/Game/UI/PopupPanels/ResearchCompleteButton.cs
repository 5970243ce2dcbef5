/// <summary>
/// Button that hides the PopupPanel found on itself or its parents, then opens the tech tree panel
/// through UIManager.
/// </summary>
public class ResearchCompleteButton : ButtonBehaviour
{
	private PopupPanel _parentPanel;

	public override void Awake()
	{
		base.Awake ();
		_parentPanel = GetComponentInParent<PopupPanel> ();
	}

    protected override void OnClick()
    {
		_parentPanel.Hide ();
        SingletonBehaviour<UIManager>.Instance.TechTreePanel.Show ();
    }
}
