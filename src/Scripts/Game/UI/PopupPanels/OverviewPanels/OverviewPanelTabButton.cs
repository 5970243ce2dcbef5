/*
 * Selectable tab button labelled with its enum name; a click runs the base selection handling,
 * then asks the linked OverviewPanel to switch to this tab.
 */
using UnityEngine;
using UnityEngine.UI;

public class OverviewPanelTabButton : SelectableButtonBehaviour {
    private OverviewPanelTabType _tab;
    private OverviewPanel _overviewPanel;

    public OverviewPanelTabType Tab {
        get { return _tab; }
    }

    public void Setup(OverviewPanelTabType tab, OverviewPanel overviewPanel)
    {
        _overviewPanel = overviewPanel;
        _tab = tab;
        _text.text = tab.ToString ();
    }

    protected override void OnClick()
    {
        base.OnClick ();

        _overviewPanel.ChangeTab (_tab);
    }
}
