using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif

#region Technology Components 
public class UnlockBuilding : TechnologyComponent {
	[SerializeField] private GameObject _buildingPrefab;

	public override void OnResearchComplete() {
		SingletonBehaviour<BuildingManager>.Instance.AddAvailableBuilding(_buildingPrefab);
	}
	public GameObject GetBuildingPrefab() {
		return _buildingPrefab;
	}
}
#endregion
