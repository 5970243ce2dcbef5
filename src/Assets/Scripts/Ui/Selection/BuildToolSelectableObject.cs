/*
 * Lets a build tool report the capabilities of the building it places by delegating to that
 * prefab's SelectableObject; returns null when either component is missing.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuildToolSelectableObject : SelectableObject {
    public override List<ObjectCapability> GetCapabilities() {
        BuildTool buildTool = GetComponent<BuildTool>();
        if (buildTool != null) {
            SelectableObject prefabSelectableObject = buildTool.GetBuildingPrefab().GetComponent<SelectableObject>();
            if(prefabSelectableObject != null) {
                return prefabSelectableObject.GetCapabilities();
            }
        }
        return null;
    }
}
