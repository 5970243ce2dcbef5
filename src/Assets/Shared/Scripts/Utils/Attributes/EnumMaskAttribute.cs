using UnityEngine;

// An enum field holding an EnumMask of its own members, edited as a multi-selection.
public class EnumMaskAttribute : PropertyAttribute
{
}
