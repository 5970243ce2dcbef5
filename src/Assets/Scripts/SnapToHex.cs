/*
 * Empty component that runs in edit mode and is marked INonSavable.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SnapToHex : MonoBehaviour, INonSavable
{
    
}
