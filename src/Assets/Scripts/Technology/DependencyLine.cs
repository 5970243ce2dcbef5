/*
 * Serialisable editor data for one dependency arrow from a prerequisite Technology to the
 * Technology that needs it. It holds a list of bend points on a 0.25 grid and draws them as
 * gizmos. Technology.OnValidate creates one of these for each dependency.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class DependencyLine {
	[SerializeField] private Technology _startTechnology;
	[SerializeField] private Technology _endTechnology;
	[SerializeField] private List<Vector3> _points;

	public DependencyLine(Technology startTechnology, Technology endTechnology) {
		_startTechnology = startTechnology;
		_endTechnology = endTechnology;
		// The line starts with one bend point midway between the two technologies, with each axis
		// passed through RoundToNearest at the snap interval.
		Vector3 middlePoint = (_startTechnology.transform.position + _endTechnology.transform.position) * 0.5f;
		middlePoint = new Vector3(
			MathUtils.RoundToNearest(middlePoint.x, _snapInterval), 
			MathUtils.RoundToNearest(middlePoint.y, _snapInterval), 
			MathUtils.RoundToNearest(middlePoint.z, _snapInterval)
			);
		_points = new List<Vector3>() {
			middlePoint
		};
	}

	public Technology StartTechnology {
		get { return _startTechnology; }
	}
	public List<Vector3> Points {
		get { return _points; }
	}

	private const float _snapInterval = 0.25F;

	#region Public Functions 
	public void AddPoint(int insertIndex) {
		// Inserts the new point after the given one, offset 0.25 on x: points [(1,2,0)] with
		// AddPoint(0) become [(1,2,0),(1.25,2,0)].
		_points.Insert(insertIndex + 1, _points[insertIndex] + new Vector3(_snapInterval, 0, 0));
	}
	public void RemovePoint(int pointIndex) {
		// Refuses to remove the last remaining point.
		if (_points.Count > 1) {
			_points.RemoveAt(pointIndex);
		}
	}
	public void Translate(Vector3 translation) {
		for (int i = 0; i < _points.Count; i++) {
			_points[i] += translation;
		}
	}
	public void DrawLine() {
		// Draws short stubs 0.25 below the start and 0.25 above the end, then a path from the
		// start stub through each point to the end stub; the i = -1 pass draws the first segment.
		Vector3 offset = new Vector3(0, _snapInterval);
		Vector3 startOffset = _startTechnology.transform.position - offset;
		Vector3 endOffset = _endTechnology.transform.position + offset;
		Gizmos.DrawLine(_startTechnology.transform.position, startOffset);
		Gizmos.DrawLine(_endTechnology.transform.position, endOffset);
		for (int i = -1; i < _points.Count; i++) {
			Vector3 startPoint = i < 0 ? startOffset : _points[i];
			Vector3 endPoint = i < _points.Count - 1 ? _points[i + 1] : endOffset;
			Gizmos.DrawLine(startPoint, endPoint);
		}
	}
	#endregion
}
