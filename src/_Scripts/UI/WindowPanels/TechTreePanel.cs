/*
 * Builds the tech tree panel: one TechnologyButton per technology in the TechTree, placed by
 * scaling each technology's world position into panel space. Awake sizes the button array, and
 * Start then instantiates and sets up each button; TechnologyButton.Setup reaches back here
 * through the UIManager for DependencyLineParent and GetUIPostion, so this panel must be the one
 * the UIManager exposes. The panel also shows the research rate and a description area that
 * hovering a button fills and ClearTechnologyInfo resets.
 */
using UnityEngine;
using UnityEngine.UI;

public class TechTreePanel : PopupPanel
{
    /// <summary>
    /// Multiplier from world units to panel units used by GetUIPostion.
    /// </summary>
    [SerializeField]
    private float _scaleFactor;
    [SerializeField]
    private GameObject _technologyButtonPrefab = null;
    [SerializeField]
    private RectTransform _scrollViewContentTransform = null;
    [SerializeField]
    private Transform _dependencyLineParent = null;
    [SerializeField]
    private Text _researchRateText = null;
    [SerializeField]
    private Tooltip _researchRateTooltip = null;

    [SerializeField]
    private Text _technologyDescriptionNameText = null;
    [SerializeField]
    private Transform _scrollViewContentAnchor = null;
    [SerializeField]
    private Text _descriptionText = null;

    private InfoPanelCapabilitySection _capabilitySection;

    private TechnologyButton[] _technologyButtons;

    public Transform DependencyLineParent { get { return _dependencyLineParent; } }

    private void Awake()
    {
        _capabilitySection = GetComponentInChildren<InfoPanelCapabilitySection>();
        // The array length fixes how many buttons Start creates, one per TechTree index.
        _technologyButtons = new TechnologyButton[SingletonBehaviour<TechTree>.Instance.NumTechnologies];
    }

    private void Start()
    {
        // Grab the corners of the scroll view.
        var corners = new Vector3[4];
        _scrollViewContentTransform.GetLocalCorners(corners);

        // Create technology buttons for all technologies.
        for (int i = 0; i < _technologyButtons.Length; i++)
        {
            var technology = SingletonBehaviour<TechTree>.Instance.GetTechnology(i);
            _technologyButtons[i] = Instantiate(_technologyButtonPrefab, transform.position, Quaternion.identity).GetComponent<TechnologyButton>();
            _technologyButtons[i].transform.SetParent(_scrollViewContentTransform);
            _technologyButtons[i].transform.localScale = Vector3.one;
            // GetLocalCorners fills bottom-left, top-left, top-right, bottom-right, so corners[1]
            // places each button relative to the content's top-left corner.
            _technologyButtons[i].transform.localPosition = corners[1] + GetUIPostion(technology.transform.position);

            _technologyButtons[i].Setup(technology);
        }
    }

    /// <summary>
    /// Scales a world position by _scaleFactor and shifts it 80 units right; with a factor of 10,
    /// world (2, -3) becomes (100, -30).
    /// </summary>
    public Vector3 GetUIPostion(Vector3 worldPosition)
    {
        return worldPosition * _scaleFactor + new Vector3(80f, 0f);
    }

    public void Show()
    {
        // Reset after the base show so a freshly opened panel starts with the default text instead
        // of the last hovered technology.
        OnShow();
        ClearTechnologyInfo();
    }

    private void OnDisable()
    {
        // Clearing on disable also resets the info area when the panel is hidden by any path.
        ClearTechnologyInfo();
    }

    private void Update()
    {
        // The headline rounds the rate to a whole number, while the tooltip shows the unrounded
        // maximum and current rates.
        _researchRateText.text = Mathf.RoundToInt(SingletonBehaviour<TechManager>.Instance.CurrentResearchRate) + "x";
        _researchRateTooltip.Text = "Total science producers: " + SingletonBehaviour<TechManager>.Instance.NumScienceBuildings +
            "\n(" + SingletonBehaviour<TechManager>.Instance.CurrentMaxResearchRate + "x science per minute)" +
            "\n" +
            "\nOperational science producers: " + SingletonBehaviour<TechManager>.Instance.NumOperationalScienceBuildings +
            "\n(" + SingletonBehaviour<TechManager>.Instance.CurrentResearchRate + "x science per minute)";
    }

    public void ShowTechnologyInfo(Technology technology)
    {
        _technologyDescriptionNameText.text = technology.name;
        _descriptionText.text = technology.Description;

        // Clearing first keeps a previous technology's building capabilities from staying on
        // screen when this technology unlocks no building.
        _capabilitySection.ClearTargetObject();
        UnlockBuilding unlockBuilding = technology.GetComponent<UnlockBuilding>();
        if (unlockBuilding != null)
        {
            GameObject building = unlockBuilding.GetBuildingPrefab();

            // For building unlocks, the building's own description, with placeholders renamed,
            // replaces the technology's description.
            _descriptionText.text = NameManager.RenamePlaceholders(building.GetComponent<Description>().Text);

            _capabilitySection.SetTargetObject(building.GetComponent<SelectableObject>());
        }
    }

    public void ClearTechnologyInfo()
    {
        _technologyDescriptionNameText.text = "Tech Library";
        _descriptionText.text = "Mouse over a technology to see it's description.";
        _capabilitySection.ClearTargetObject();
    }
}
