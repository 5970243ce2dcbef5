/*
 * Draws a path through a list of hex coordinates as a chain of pooled sprite segments, one for
 * each pair of neighbouring points. DrawPath resizes the pool and places each segment; ClearPaths
 * empties it.
 */
using System.Collections.Generic;
using UnityEngine;

public class PathDisplay : MonoBehaviour
{
    #region Variables

    [SerializeField] private GameObject _pathSegmentPrefab;

    private ChildPool<SpriteRenderer> _segements;

    #endregion

    #region Unity Functions

    private void Awake()
    {
        _segements = new ChildPool<SpriteRenderer> (transform, _pathSegmentPrefab, 5);
    }

    #endregion

    #region Public Methods

    public void DrawPath(List<HexCoordinate> points, Color colour)
    {
        // n points need n - 1 segments, so 4 points give 3 and a single point gives none.
        _segements.SetElementCount (points.Count - 1);

        for (int i = 0; i < _segements.ElementCount; i++) {
            Vector2 pointA = points [i].GetCartesian ();
            Vector2 pointB = points [i + 1].GetCartesian ();
            DrawSegment (_segements [i], pointA, pointB, colour);
        }
    }

    public void ClearPaths()
    {
        _segements.Clear ();
    }

    #endregion

    #region Private Methods

    private void DrawSegment(SpriteRenderer segement, Vector2 pointA, Vector2 pointB, Color colour, float zPosition = 0.0f)
    {
        Vector2 heading = pointB - pointA;
        // The x scale is 1.1 times the gap, e.g. a gap of 2 units gives 2.2, so each segment runs
        // a little past pointB.
        segement.transform.localScale = new Vector3 (heading.magnitude * 1.1f, 1f, 1f);
        // The sprite is placed at pointA, so its pivot sets where the segment sits along the line.
        segement.transform.position = new Vector3 (pointA.x, pointA.y, zPosition);
        // The z rotation comes from the heading's Angle extension, turned 90 degrees from its
        // negation.
        segement.transform.rotation = Quaternion.Euler (0f, 0f, -heading.Angle () + 90f);
        segement.color = colour;
    }
    #endregion
}
