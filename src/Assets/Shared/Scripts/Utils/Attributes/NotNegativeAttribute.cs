using UnityEngine;

// An int or float field that is kept at zero or above.
public class NotNegativeAttribute : PropertyAttribute
{
}
