/// <summary>
/// Button that opens the tutorial panel through the UIManager singleton.
/// </summary>
public class OpenAdvisorPanelButton : ButtonBehaviour
{
    protected override void OnClick()
    {
        SingletonBehaviour<UIManager>.Instance.ShowTutorialPanel ();
    }
}
