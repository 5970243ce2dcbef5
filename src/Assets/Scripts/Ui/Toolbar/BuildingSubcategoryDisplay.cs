/*
 * Lists the build tools for one category and subcategory. Setup gets the matching building prefabs
 * from BuildingManager, creates one BuildTool per prefab under the tool parent, and builds the
 * header from the subcategory name. Each frame it keeps active only the tools whose building is
 * unlocked. The parent category uses HasAnyUnlockedBuildings to hide subcategories with nothing
 * unlocked.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BuildingSubcategoryDisplay : MonoBehaviour
{
    [SerializeField] private Transform _toolParent;
    [SerializeField] private GameObject _buildToolPrefab;
    [SerializeField] private Text _headerText;

    private BuildingCategory _category;
    private BuildingSubcategory _subcategory;
    private BuildTool[] _buildTools;
    private List<GameObject> _buildingPrefabs = new List<GameObject>();

    public void Setup(BuildingCategory category, BuildingSubcategory subcategory)
    {
        (transform as RectTransform).SetLeftMargin(10);
        (transform as RectTransform).SetRightMargin(10);

        _category = category;
        _subcategory = subcategory;
        // Insert at index 5 needs the titled name to have at least five characters, or it throws.
        _headerText.text = subcategory.ToString().Titelize().Insert(5, " ");

        _buildingPrefabs = BuildingManager.Instance.GetBuildingPrefabs(_category, _subcategory);
        _buildTools = new BuildTool[_buildingPrefabs.Count];
        for (int i = 0; i < _buildTools.Length; i++)
        {
            // The BuildTool is found among the instance's children, and it is the tool's own
            // transform that gets reparented.
            _buildTools[i] = Instantiate(_buildToolPrefab).GetComponentInChildren<BuildTool>();
            _buildTools[i].transform.SetParent(_toolParent);
            _buildTools[i].transform.localScale = Vector3.one;
            _buildTools[i].Setup(_buildingPrefabs[i]);
        }

        UpdateActiveBuildTools();
    }

    public bool HasAnyUnlockedBuildings()
    {
        for (int i = 0; i < _buildingPrefabs.Count; i++)
        {
            if (BuildingManager.Instance.IsBuildingPrefabUnlocked(_buildingPrefabs[i]))
            {
                return true;
            }
        }
        return false;
    }

    private void Update()
    {
        UpdateActiveBuildTools();
        UpdateNewBuildTools();
    }

    private void UpdateActiveBuildTools()
    {
        // Skips the work if Update runs before Setup has created the array.
        if (_buildTools != null)
        {
            for (int i = 0; i < _buildTools.Length; i++)
            {
                _buildTools[i].gameObject.SetActive(_buildTools[i].IsBuildingUnlocked());
            }
        }
    }

    private void UpdateNewBuildTools()
    {
    }
}
