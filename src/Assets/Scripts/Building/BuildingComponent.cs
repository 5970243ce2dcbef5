/*
 * Base for building parts: Awake caches the sibling Building component, which the RequireComponent
 * attribute guarantees, so subclasses can read it.
 */
using UnityEngine;

[RequireComponent(typeof(Building))]
public class BuildingComponent : MonoBehaviour 
{
	protected Building _building;

	public Building Building { get { return _building; } }

	public virtual void Awake()
	{
		_building = GetComponent<Building>();
	}
}
