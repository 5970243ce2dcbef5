/*
 * Popup panel with one tab per OverviewPanelTabType. Awake creates a tab button for each entry in
 * _tabs, links the button and tab together, and starts them all hidden and deselected. Show opens
 * the panel on the Workers tab. ChangeTab hides the current tab and shows the chosen one, and each
 * tab updates its button's selected state.
 */
using UnityEngine;

public class OverviewPanel : PopupPanel {

    #region Variables

    [SerializeField] private GameObject _tabButtonPrefab;
    [SerializeField] private RectTransform _tabButtonParent;
    /// <summary>
    /// Indexed by the enum's integer value; the tab type passed to each button and tab comes from
    /// that index.
    /// </summary>
    [SerializeField, EnumIndexed(typeof(OverviewPanelTabType))] private OverviewPanelTab[] _tabs;

    private OverviewPanelTab _currentTab;
    private OverviewPanelTabButton[] _tabButtons;
    #endregion

    #region Unity Functions

    private void Awake()
    {
        _tabButtons = new OverviewPanelTabButton[_tabs.Length];
        for (int i = 0; i < _tabs.Length; i++) {
            _tabButtons [i] = Instantiate (_tabButtonPrefab).GetComponent<OverviewPanelTabButton>();
            _tabButtons [i].transform.SetParent (_tabButtonParent);
            _tabButtons [i].transform.localScale = Vector3.one;
            // Scale and position are reset after SetParent so each button lands at its parent's
            // origin at unit scale.
            _tabButtons [i].transform.localPosition = Vector3.zero;

            _tabButtons [i].Setup ((OverviewPanelTabType)i, this);
            // Buttons start deselected; ChangeTab selects one when the panel is shown.
            _tabButtons [i].OnDeselected ();

            _tabs[i].Setup (_tabButtons[i], (OverviewPanelTabType)i);
            _tabs [i].Hide ();
        }
    }
    #endregion

    #region Public Methods

    public void Show()
    {
        base.OnShow ();
        // The panel always reopens on the Workers tab, whatever tab was open before.
        ChangeTab (OverviewPanelTabType.Workers);
    }

    public void ChangeTab(OverviewPanelTabType tab)
    {
        // _currentTab is null until the first ChangeTab, so there is nothing to hide then.
        if (_currentTab != null) {
            _currentTab.Hide ();
        }

        _currentTab = _tabs [(int)tab];
        _currentTab.Show ();
    }

    #endregion
}
