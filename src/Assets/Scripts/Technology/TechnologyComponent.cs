/*
 * Base for behaviours that react when the sibling Technology finishes research; overrides of Awake
 * must call base.
 */
using UnityEngine;

#region Technology Components 
public abstract class TechnologyComponent : MonoBehaviour {
	protected Technology _technology;

	public abstract void OnResearchComplete();

	public virtual void Awake() {
		_technology = GetComponent<Technology>();
	}
}
#endregion
