/*
 * Colours traversable buildings by travel heat against an eased running maximum, refreshed each
 * frame through the rendering hooks. Other buildings that have distance samples are coloured by
 * their average path distance on the good-to-bad scale.
 */
using UnityEngine;

public class PathDistanceVisualization : Visualization {
	float _maxHeat;
	float _targetMaxHeat;
	float _newTargetMaxHeat;

    public PathDistanceVisualization(string name)
        : base(name) {
    }

    public override bool IsTileAffected(Tile tile) {
        return tile.HasBuilding && (tile.Building.History.HasDistanceSamples || tile.Building.IsTraversable);
    }

    public override Color GetTileColour(Tile tile) {
		if (tile.Building.IsTraversable) {
			float heat = tile.Building.History.GetTravelHeat();
			_newTargetMaxHeat = Mathf.Max(heat, _newTargetMaxHeat);
			return VisualizationManager.Instance.GetHeatColour(Mathf.InverseLerp(0f, _maxHeat, heat));
		} else {
        	// A distance of 44 or less maps to 1 (good) and 110 or more maps to 0 (bad). For
        	// example, a distance of 77 gives 1 - 0.5 = 0.5.
        	return VisualizationManager.Instance.GetGoodBadColour(1f - Mathf.InverseLerp(44f, 110f, tile.Building.History.GetAveragePathDistance()));
		}
    }

	public override void OnShow() {
		base.OnShow();
		_targetMaxHeat = 5f;
		_maxHeat = 5f;
		_newTargetMaxHeat = 5f;
	}

	public override void OnStartRendering() {
		base.OnStartRendering();
		_maxHeat = Mathf.Lerp(_maxHeat, _targetMaxHeat, Time.deltaTime);
		_newTargetMaxHeat = 0f;
	}

	public override void OnFinishRendering() {
		base.OnFinishRendering();
		_targetMaxHeat = _newTargetMaxHeat;
	}
}
