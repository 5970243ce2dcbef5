using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
#if UNITY_EDITOR
using UnityEditor;
#endif

public class BuildingStatusDisplay : MonoBehaviour {
	[SerializeField] private FloatRange _iconRadiusRange;
	[SerializeField] private float _minCameraSize;
	[SerializeField] private GameObject _statusIconPrefab;

	private ChildPool<BuildingStatusIconDisplay> _statusIconDisplays;

	private void Start() {
		_statusIconDisplays = new ChildPool<BuildingStatusIconDisplay>(transform, _statusIconPrefab, 30);
	}
	private void LateUpdate() {
		CameraMouseWheelZoom zoom = GameCamera.Instance.Zoom;
		float iconRadius = _iconRadiusRange.GetValue(Mathf.Clamp01(1- (zoom.CurrentSize - _minCameraSize) / (zoom.MaxSize - _minCameraSize)));
		List<Building> buildings = BuildingManager.Instance.AllBuildings;
		_statusIconDisplays.Clear();
		int startIndex = 0;
		int endIndex = 0;
		for (int i = 0; i < buildings.Count; i++) {
			if (buildings[i] == null) {
				continue;
			}
			Vector3 buildingPosition = GameCamera.Instance.WorldToScreenPoint(buildings[i].transform.position);
			for (int j = 0; j < buildings[i].StatusIconShowers.Length; j++) {
				if (buildings[i].StatusIconShowers[j].ShouldShowStatusIcon()) {
					endIndex++;
					_statusIconDisplays.Add().Setup(buildings[i].StatusIconShowers[j].GetStatusIcon());
				}
			}
			int numIconsToPosition = endIndex - startIndex;
			float angleBetweenIcons = Mathf.PI * 2 / Mathf.Max(numIconsToPosition, 1);
			float rotationOffset = (numIconsToPosition == 2 ? Mathf.PI/2 : 0);
			for (int j = startIndex; j < endIndex; j++) {
				_statusIconDisplays[j].transform.position = buildingPosition + new Vector3(Mathf.Sin(angleBetweenIcons * (j - startIndex) + rotationOffset) * iconRadius,
					Mathf.Cos(angleBetweenIcons * (j - startIndex) + rotationOffset) * iconRadius);
			}
			startIndex = endIndex;
		}
	}
}
