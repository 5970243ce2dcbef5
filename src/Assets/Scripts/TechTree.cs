using UnityEngine;

/// <summary>
/// Holds the tech tree data.
/// </summary>
public class TechTree : SingletonBehaviour<TechTree>
{
    private Technology[] _technologies;

    /// <summary>
    /// Number of technologies in the tech tree.
    /// </summary>
    public int NumTechnologies { get { return _technologies.Length; } }

    /// <summary>
    /// Called before start.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        // Collects Technology components on this object and its children, in hierarchy order. That
        // order defines the indices used by GetTechnology. Inactive children are skipped because
        // includeInactive is not passed.
        _technologies = GetComponentsInChildren<Technology>();
    }

    /// <summary>
    /// Gets a tech from the tree.
    /// </summary>
    /// <param name="index">The index of the technology to get, if you're reading through all techs.</param>
    /// <returns>The technology to get.</returns>
    public Technology GetTechnology(int index)
    {
        // There is no range check, so index must be from 0 to NumTechnologies - 1.
        return _technologies[index];
    }

    /// <summary>
    /// Draws gizmo details for the tech tree.
    /// </summary>
    void OnDrawGizmos()
    {
        // Edges...
        Gizmos.color = Color.gray;
        // Guide lines are drawn at fixed world positions, independent of this transform.
        Gizmos.DrawLine(new Vector3(0.15f, 0f), new Vector3(0.15f, -50f));
        Gizmos.DrawLine(new Vector3(3.35f, 0f), new Vector3(3.35f, -50f));
        Gizmos.color = Color.white;
    }


}
