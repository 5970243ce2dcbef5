using UnityEngine;

public abstract class InfoPanelSection : MonoBehaviour
{
	public abstract void SetTargetObject(SelectableObject targetObject);
}
