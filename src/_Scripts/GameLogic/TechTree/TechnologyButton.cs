/*
 * Builds one clickable node of the tech tree for a single Technology and keeps it in step with
 * research state every frame. Setup must run once before the first Update, since it stores the
 * technology that Update, OnClick and the hover handler read. Setup also spawns one line renderer
 * per dependency line, placed in the tech tree panel's shared line parent and laid out through
 * that panel's GetUIPostion. Update then sets interactability, text colours, progress fill, border
 * and cost text from the technology's state and the TechManager.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class TechnologyButton : ButtonBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField]
    private GameObject _dependencyLinePrefab = null;
    [SerializeField]
    private Image _progressFillImage = null;
    [SerializeField]
    private Image _selectedBorderImage = null;
    [SerializeField]
    private Image _iconBackgroundImage = null;
    [SerializeField]
    private Image _iconImage = null;
    [SerializeField]
    private Image _typeIconImage = null;
    [SerializeField]
    private Text _nameText = null;
    [SerializeField]
    private Text _costText = null;
    [SerializeField]
    private Color _completeColour;
    [SerializeField]
    private Color _disabledTextColour;
    [SerializeField, EnumIndexed(typeof(TechnologyType))]
    private Color[] _typeColours = null;

    private Technology _technology;

    /// <summary>
    /// Two colour sets captured in Awake; Update swaps between them each frame depending on whether
    /// the technology is researched.
    /// </summary>
    private ColorBlock _completeColourBlock;
    private ColorBlock _normalColourBlock;

    private UILineRenderer[] _dependencyLineRenderers;


    /// <summary>
    /// The complete block starts as a copy of the button's colours, so only the normal, disabled,
    /// highlighted and pressed tints change and fade settings stay as they were.
    /// </summary>
    public override void Awake()
    {
        base.Awake();

        _normalColourBlock = _button.colors;

        _completeColourBlock = _button.colors;
        _completeColourBlock.normalColor = _completeColour;
        _completeColourBlock.disabledColor = _completeColour;
        _completeColourBlock.highlightedColor = _completeColour;
        _completeColourBlock.pressedColor = _completeColour;
    }

    /// <summary>
    /// Clicking an already researched technology does nothing; otherwise the TechManager is asked
    /// to research it.
    /// </summary>
    protected override void OnClick()
    {
        if (!_technology.IsResearched)
        {
            SingletonBehaviour<TechManager>.Instance.StartResearch(_technology);
        }
    }

    /// <summary>
    /// The background colour is indexed by the technology type's integer value, so _typeColours
    /// needs one entry per TechnologyType.
    /// </summary>
    public void Setup(Technology technology)
    {
        _technology = technology;
        _nameText.text = technology.name;

        _iconImage.sprite = technology.IconSprite;

        _typeIconImage.sprite = SingletonBehaviour<IconManager>.Instance.GetTechnologyTypeSprite(_technology.TechnologyType);
        _iconBackgroundImage.color = _typeColours[(int)technology.TechnologyType];

        // Renderers are created only when the technology has dependencies; otherwise
        // _dependencyLineRenderers stays null.
        if (_technology.HasAnyDependencies)
        {
            _dependencyLineRenderers = new UILineRenderer[technology.DependencyLines.Count];

            for (int i = 0; i < technology.DependencyLines.Count; i++)
            {
                var dependencyLine = technology.DependencyLines[i];
                _dependencyLineRenderers[i] = Instantiate(_dependencyLinePrefab, SingletonBehaviour<UIManager>.Instance.TechTreePanel.DependencyLineParent.position, Quaternion.identity).GetComponent<UILineRenderer>();
                _dependencyLineRenderers[i].transform.SetParent(SingletonBehaviour<UIManager>.Instance.TechTreePanel.DependencyLineParent);
                _dependencyLineRenderers[i].transform.localScale = Vector3.one;
                // Four extra slots hold the start centre, a point just below the start, a point
                // just above this node and this node's centre. For example, a line with 2 bend
                // points gives 6 points: [0] start, [1] start offset, [2] and [3] the bend points,
                // [4] end offset, [5] this node.
                var points = new Vector2[dependencyLine.Points.Count + 4];

                // The 0.25 world-unit vertical offsets make the line leave the start node straight
                // down and arrive at this node straight from above before it bends.
                var dependencyLineStartNodeOffset = dependencyLine.StartTechnology.transform.position.ToVector2() - new Vector2(0f, 0.25f);
                var dependencyLineEndNodeOffset = technology.transform.position.ToVector2() + new Vector2(0f, 0.25f);

                points[0] = SingletonBehaviour<UIManager>.Instance.TechTreePanel.GetUIPostion(dependencyLine.StartTechnology.transform.position);
                points[1] = SingletonBehaviour<UIManager>.Instance.TechTreePanel.GetUIPostion(dependencyLineStartNodeOffset);
                points[points.Length - 2] = SingletonBehaviour<UIManager>.Instance.TechTreePanel.GetUIPostion(dependencyLineEndNodeOffset);
                points[points.Length - 1] = SingletonBehaviour<UIManager>.Instance.TechTreePanel.GetUIPostion(technology.transform.position);

                // Bend points fill the slots between the two leading and the two trailing fixed
                // points, hence the j + 2 index.
                for (int j = 0; j < dependencyLine.Points.Count; j++)
                {
                    points[j + 2] = SingletonBehaviour<UIManager>.Instance.TechTreePanel.GetUIPostion(dependencyLine.Points[j]);
                }
                _dependencyLineRenderers[i].Points = points;
            }
        }
    }

    private void Update()
    {
        // A button is clickable only while its technology is unlocked and not yet researched; this
        // is reassigned every frame, so a value set by SetInteractable lasts only until the next
        // Update.
        _button.interactable = _technology.IsUnlocked() && !_technology.IsResearched;
        _nameText.color = _technology.IsUnlocked() ? Color.white : _disabledTextColour;
        _costText.color = _technology.IsUnlocked() ? Color.white : _disabledTextColour;

        if (_technology.IsResearched)
        {
            _selectedBorderImage.enabled = false;
            _button.colors = _completeColourBlock;
            _progressFillImage.fillAmount = 0f;

            _costText.text = "(COMPLETE)";
        }
        else
        {
            // The border shows only on the technology the TechManager is researching right now.
            _selectedBorderImage.enabled = SingletonBehaviour<TechManager>.Instance.CurrentResearch == _technology;
            _progressFillImage.fillAmount = _technology.ProportionComplete;
            _button.colors = _normalColourBlock;

            // When the remaining-time estimate is NaN or infinite, the technology's science cost
            // is formatted as a time instead of the estimate.
            _costText.text = "(" + (float.IsNaN(_technology.EstimatedtimeRemaining) || float.IsInfinity(_technology.EstimatedtimeRemaining) ? StringUtils.GetTimeString(_technology.ScienceCost) : StringUtils.GetTimeString(_technology.EstimatedtimeRemaining)) + ")";
        }
    }

    /// <summary>
    /// Update assigns interactable again on the next frame.
    /// </summary>
    public void SetInteractable(bool interactable)
    {
        _button.interactable = interactable;
    }

    /// <summary>
    /// Hovering fills the tech tree panel's info area with this technology's details.
    /// </summary>
    public void OnPointerEnter(PointerEventData eventData)
    {
        SingletonBehaviour<UIManager>.Instance.TechTreePanel.ShowTechnologyInfo(_technology);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        
    }
}
