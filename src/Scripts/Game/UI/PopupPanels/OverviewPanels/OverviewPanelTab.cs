/*
 * Content for one overview tab: Show and Hide switch its GameObject on or off and mark its linked
 * button selected or deselected. Setup must run before either, because both use the button.
 */
using UnityEngine;

public class OverviewPanelTab : MonoBehaviour {
    private OverviewPanelTabType _tabType;
    private OverviewPanelTabButton _button;

    public OverviewPanelTabType TabType {
        get { return _tabType; }
    }

    public void Show()
    {
        gameObject.SetActive (true);
        _button.OnSelected ();
    }

    public void Hide()
    {
        gameObject.SetActive (false);
        _button.OnDeselected ();
    }

    public void Setup(OverviewPanelTabButton button, OverviewPanelTabType tab)
    {
        _button = button;
        _tabType = tab;
    }
}
