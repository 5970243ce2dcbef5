/*
 * Builds a fresh list on every call from the current ICapability and IMultiCapability components,
 * instead of using the base class's cached list, so capabilities added or removed later are
 * reflected.
 */
using UnityEngine;
using System.Collections.Generic;

public class ReactiveSelectableObject : SelectableObject
{
    public override List<ObjectCapability> GetCapabilities()
    {
        List<ObjectCapability> capabilities = new List<ObjectCapability>();

        ICapability[] capabilityModules = GetComponents<ICapability>();
        for (int i = 0; i < capabilityModules.Length; i++)
            capabilities.Add(capabilityModules[i].GetCapability());

        IMultiCapability[] multiCapabilityModules = GetComponents<IMultiCapability>();
        for (int i = 0; i < multiCapabilityModules.Length; i++)
            capabilities.AddRange(multiCapabilityModules[i].GetCapabilities());


        return capabilities;
    }
}
