/*
 * Mirrors VisualizationManager's list in a UI dropdown. Option 0 is "None" and option i+1 is list
 * entry i. Each frame the chosen option is pushed to the manager, and the manager writes back
 * through SetDropdownValue.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class VisualizationDropdown : MonoBehaviour {
	Dropdown _dropdown;
	Visualization[] _visualizations;

	void Awake() {
		_dropdown = GetComponent<Dropdown>();
	}

	void Start() {
		_dropdown.ClearOptions();
		// The snapshot is taken in Start, so it includes the commodity entries that
		// VisualizationManager appends in Awake.
		_visualizations = VisualizationManager.Instance.Visualizations.ToArray();
		List<string> options = new List<string>();
		options.Add("None");
		for (int i = 0; i < _visualizations.Length; i++) {
			options.Add(_visualizations[i].Name);
		}
		_dropdown.AddOptions(options);
	}

	void Update() {
		// The manager is called only when its state differs from the selection, so the manager's
		// own call back into SetDropdownValue triggers no repeat.
		if (_dropdown.value == 0) {
			if (VisualizationManager.Instance.IsAnyVisualizationShowing) {
				VisualizationManager.Instance.HideVisualization();
			}
		} else if (VisualizationManager.Instance.CurrentVisualization != _visualizations[_dropdown.value - 1]) {
			VisualizationManager.Instance.ShowVisualization(_visualizations[_dropdown.value - 1]);
		}
	}

	public void Close() {
		if (transform.childCount > 2) {
			_dropdown.Hide();
		}
	}

	/// <summary>
	/// A visualization not found in the snapshot leaves the selected value unchanged.
	/// </summary>
	public void SetDropdownValue(Visualization visualization) {
		if (visualization == null) {
			_dropdown.value = 0;
		} else {
			for (int i = 0; i < _visualizations.Length; i++) {
				if (_visualizations[i] == visualization) {
					_dropdown.value = i + 1;
					break;
				}
			}
		}
	}
}
