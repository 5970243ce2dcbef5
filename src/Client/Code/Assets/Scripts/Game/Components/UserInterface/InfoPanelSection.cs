using UnityEngine;

// A part of an info panel that shows something about the selected object.
public abstract class InfoPanelSection : MonoBehaviour
{
	public abstract void SetTargetObject(SelectableObject targetObject);
}
