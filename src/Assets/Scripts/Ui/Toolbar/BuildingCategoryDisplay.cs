/*
 * One building category's panel. Setup creates one subcategory display for each
 * BuildingSubcategory enum value, then hides the panel. Because Update runs only while the object
 * is active, the check that keeps only subcategories with an unlocked building active happens
 * while the panel is shown.
 */
using UnityEngine;

public class BuildingCategoryDisplay : MonoBehaviour
{
    public BuildingCategory Category { get { return _category; } }

    [SerializeField] private GameObject _subcategoryDisplayPrefab;

    private BuildingCategory _category;
    private BuildingSubcategoryDisplay[] _subcategories;

    public void Setup(BuildingCategory category)
    {
        _category = category;
        _subcategories = new BuildingSubcategoryDisplay[EnumUtils.GetCount<BuildingSubcategory>()];
        for (int i = 0; i < _subcategories.Length; i++)
        {
            _subcategories[i] = Instantiate(_subcategoryDisplayPrefab).GetComponent<BuildingSubcategoryDisplay>();
            _subcategories[i].transform.SetParent(transform, true);
            _subcategories[i].transform.localScale = Vector3.one;
            // The loop index is cast straight to a subcategory, so the enum values must run from 0
            // to count-1.
            _subcategories[i].Setup(category, (BuildingSubcategory)i);
        }
        UpdateActiveSubcategories();

        // Hiding at the end of Setup also deselects any selected tool other than DestroyTool.
        OnHide();
    }

    private void Update()
    {
        UpdateActiveSubcategories();
    }

    private void UpdateActiveSubcategories()
    {
        for (int i = 0; i < _subcategories.Length; i++)
        {
            _subcategories[i].gameObject.SetActive(_subcategories[i].HasAnyUnlockedBuildings());
        }
    }

    public void OnShow()
    {
        gameObject.SetActive(true);
    }

    public void OnHide()
    {
        gameObject.SetActive(false);
        // Closing a category drops the selected tool but keeps the destroy tool, which itself
        // closes categories when it is selected.
        if (UIManager.Instance.IsAnyToolSelected && UIManager.Instance.SelectedTool.GetType() != typeof(DestroyTool))
        {
            UIManager.Instance.DeselectTool();
        }
    }
}
