using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif

#region Technology Components 
public class UnlockMonolith : TechnologyComponent {
	[SerializeField] private GameObject _monolithPrefab;

	public override void OnResearchComplete() {
		SingletonBehaviour<MonolithManager>.Instance.AddAvailableMonolith(_monolithPrefab);
	}
}
#endregion
