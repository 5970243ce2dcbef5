using System.Collections.Generic;
using UnityEngine;

public class BuildToolSelectableObject : SelectableObject {
    public override List<ObjectCapability> GetCapabilities() {
        BuildTool BuildTool = GetComponent<BuildTool>();
        if (BuildTool != null) {
            SelectableObject prefabSelectableObject = BuildTool.GetBuildingPrefab().GetComponent<SelectableObject>();
            if(prefabSelectableObject != null) {
                return prefabSelectableObject.GetCapabilities();
            }
        }
        return null;
    }
}
