/*
 * Popup panel with advisor advice and monolith progress. Show fetches advice text once from
 * TutorialManager and opens the panel. While it is active, Update refreshes the activated/required
 * monolith count and the stability timer, coloured by UIManager from the stability still
 * remaining. In sandbox sessions, Start hides the monolith section and shrinks the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdvisorPanel : PopupPanel {

    #region Variables

    [SerializeField] private Text _adviceText;
    [SerializeField] private Text _crumbleTimerText;
    [SerializeField] private Text _connectedMonolithsText;
    [SerializeField] private GameObject _monolithParent;

    #endregion

    #region Unity Functions

    private void Start()
    {
        if (GameSession.Instance.IsSandbox) {
            // Shrinks the panel by 100 units so the hidden monolith section leaves no gap.
            _monolithParent.SetActive (false);
            (transform as RectTransform).SetLocalHeight ((transform as RectTransform).GetLocalHeight () - 100f);
        }
    }

    #endregion

    #region Public Methods

    public void Show()
    {
        // The advice is read only when the panel is shown, not every frame like the counters.
        _adviceText.text = SingletonBehaviour<TutorialManager>.Instance.GetApplicableAdviceText ();
        base.OnShow ();
    }

    #endregion

    #region Private Methods

    private void Update()
    {
        // Formats as activated over required, e.g. "3/5".
        _connectedMonolithsText.text = SingletonBehaviour<MonolithManager>.Instance.NumMonolithsActivated + "/" + 
            SingletonBehaviour<MonolithManager>.Instance.NumMonolithsRequired;
        _crumbleTimerText.text = StringUtils.GetTimeString(SingletonBehaviour<MonolithManager>.Instance.StabilityTimeRemaining);

        // The colour comes from UIManager's good/bad scale for the stability fraction that
        // remains.
        _crumbleTimerText.color = SingletonBehaviour<UIManager>.Instance.GetGoodBadColour (SingletonBehaviour<MonolithManager>.Instance.StabilityProportionRemaining);
    }
    #endregion
}
