/*
 * Colours the tiles for a single commodity. Producers and consumers go on the good-to-bad scale,
 * deposit holders are white, and roads are coloured by commodity heat measured against an eased
 * running maximum.
 */
using UnityEngine;

public class CommodityVisualization : Visualization {
	Commodity _commodity;
	/// <summary>
	/// The heat scale: _maxHeat eases toward _targetMaxHeat, which is the highest heat seen during
	/// the previous refresh, collected in _newTargetMaxHeat.
	/// </summary>
	float _maxHeat;
	float _targetMaxHeat;
	float _newTargetMaxHeat;

	public CommodityVisualization(Commodity commodity) : base(NameManager.Instance.GetCommodityName(commodity)) {
		_commodity = commodity;
	}

	/// <summary>
	/// Roads are always included. Other buildings are included only when their history records
	/// production, a deposit or consumption of this commodity, and empty tiles never are.
	/// </summary>
	public override bool IsTileAffected(Tile tile) {
		if (tile.HasBuilding) {
			if (tile.Building.GetType() == typeof(Road)) {
				return true;
			}
			if (tile.Building.History.HasProduction(_commodity)) {
				return true;
			}
			if (tile.Building.History.HasDeposit(_commodity)) {
				return true;
			}
			if (tile.Building.History.HasConsumption(_commodity)) {
				return true;
			}
		}
		return false;
	}

	public override Color GetTileColour(Tile tile) {
		if (tile.Building.History.HasProduction(_commodity)) {
			return VisualizationManager.Instance.GetGoodBadColour(tile.Building.History.GetAverageProduction());
		} else if (tile.Building.History.HasDeposit(_commodity)) {
			return UnityEngine.Color.white;
		} else if (tile.Building.History.HasConsumption(_commodity)) {
			return VisualizationManager.Instance.GetGoodBadColour(tile.Building.History.GetAverageConsumption(_commodity));
		} else {
			// Reached only for road tiles, because IsTileAffected admits no other building without
			// production, a deposit or consumption.
			float heat = tile.Building.History.GetCommodityHeat(_commodity);
			_newTargetMaxHeat = Mathf.Max(heat, _newTargetMaxHeat);
			return VisualizationManager.Instance.GetHeatColour(Mathf.InverseLerp(0f, _maxHeat, heat));
		}
	}

	public override void OnShow() {
		base.OnShow();
		_targetMaxHeat = 5f;
		_maxHeat = 5f;
		_newTargetMaxHeat = 5f;
	}

	/// <summary>
	/// On each refresh _maxHeat moves toward the last maximum by a Time.deltaTime fraction. For
	/// example, going from 5 toward 15 with a deltaTime of 0.02 gives 5.2. The new maximum then
	/// restarts at 0 so GetTileColour can rebuild it.
	/// </summary>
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
