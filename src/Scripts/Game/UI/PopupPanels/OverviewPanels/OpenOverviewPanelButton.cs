/// <summary>
/// Button that shows the overview panel held by UIManager.
/// </summary>
public class OpenOverviewPanelButton : ButtonBehaviour
{
    protected override void OnClick()
    {
        SingletonBehaviour<UIManager>.Instance.OverviewPanel.Show ();
    }
}
