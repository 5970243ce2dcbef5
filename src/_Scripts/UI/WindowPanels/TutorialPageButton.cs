/// <summary>
/// Reopens the parent TutorialPanel at a stored page index, which the panel sets via SetPageIndex
/// before activating it.
/// </summary>
public class TutorialPageButton : ButtonBehaviour 
{
    private int pageIndex;

    private TutorialPanel _parentPanel;

    private void Awake()
	{
	    base.Awake();
        _parentPanel = GetComponentInParent<TutorialPanel>();
    }

	protected override void OnClick()
	{
        _parentPanel.Show(pageIndex);
	}

	public void SetPageIndex(int index)
	{
	    pageIndex = index;
	}
}
