/*
 * Owns the toolbar's building category panels, its category buttons and the road tool. Awake fills
 * a child pool with one panel per BuildingCategory value and sets each up with its category.
 * Buttons register themselves later, by category, into a fixed-size array. Only one panel is
 * tracked as showing, and showing another hides the current one first. Hiding closes the panel
 * through OnHide, which can also deselect the current tool.
 */
using UnityEngine;

public class ToolbarDisplay : MonoBehaviour
{
    public BuildingCategoryDisplay CurrentShowingBuildingCategory { get { return _currentShowingCategory; } }
    public bool IsShowingBuildingCategory { get { return _currentShowingCategory != null; } }

    [SerializeField] private GameObject _buildingCategoryPrefab;
    [SerializeField] private RectTransform _buildingCategoryParent;
    [SerializeField] private BuildTool _roadTool;

    private ChildPool<BuildingCategoryDisplay> _buildingCategories;
    private BuildingCategoryDisplay _currentShowingCategory;
    private BuildingCategoryButton[] _categoryButtons;
    private IslandDisplayButton _islandDisplayButton;

    private void Awake()
    {
        _buildingCategories = new ChildPool<BuildingCategoryDisplay>(_buildingCategoryParent, _buildingCategoryPrefab, 4);
        _buildingCategories.SetElementCount(EnumUtils.GetCount<BuildingCategory>());
        for (int i = 0; i < _buildingCategories.ElementCount; i++)
        {
            // The index doubles as the category value, so the enum values must run from 0 to
            // count-1.
            _buildingCategories[i].Setup((BuildingCategory)i);
        }

        _categoryButtons = new BuildingCategoryButton[EnumUtils.GetCount<BuildingCategory>()];

        _islandDisplayButton = GetComponentInChildren<IslandDisplayButton>();
    }

    private void Start()
    {
        // The road tool is a fixed button outside every category panel, set up from the Road
        // prefab.
        _roadTool.Setup(BuildingManager.Instance.GetBuildingPrefab<Road>());
    }

    public void RegisterCategoryButton(BuildingCategoryButton button, BuildingCategory category)
    {
        // Registering again for the same category replaces the earlier button.
        _categoryButtons[(int)category] = button;
    }

    public void ShowBuildingCategory(BuildingCategory category)
    {
        if (_currentShowingCategory != null)
        {
            _currentShowingCategory.OnHide();
        }
        _currentShowingCategory = _buildingCategories[(int)category];
        _currentShowingCategory.OnShow();
    }

    public void HideBuildingCategory()
    {
        if (_currentShowingCategory != null)
        {
            _currentShowingCategory.OnHide();
            _currentShowingCategory = null;
        }
    }

    public void ShowBuildingCategoryButton(BuildingCategory category)
    {
        // Categories with no registered button are ignored here and in the methods below.
        if (_categoryButtons[(int)category] != null)
        {
            _categoryButtons[(int)category].Show();
        }
    }

    public void HideBuildingCategoryButton(BuildingCategory category)
    {
        if (_categoryButtons[(int)category] != null)
        {
            _categoryButtons[(int)category].Hide();
            // Hiding a category's button also closes whichever category panel is showing, not only
            // this category's panel.
            HideBuildingCategory();
        }
    }

    public void SetPulsingBuildingCategoryButton(BuildingCategory category)
    {
        if (_categoryButtons[(int)category] != null)
        {
            _categoryButtons[(int)category].StartPulsing();
        }
    }

    public void SetPulsingButton(HUDElement element)
    {
        // Only the island tools element is handled, and any other HUD element does nothing.
        switch (element)
        {
            case HUDElement.IslandTools:
                _islandDisplayButton.StartPulsing();
                break;
        }

    }
}
