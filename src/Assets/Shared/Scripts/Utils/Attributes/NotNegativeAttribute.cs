using UnityEngine;

/// <summary>
/// Inspector marker with no data; its behaviour lives in a matching property drawer.
/// </summary>
public class NotNegativeAttribute : PropertyAttribute
{
}
