/*
 * Tracks how many resource bundles a tile has left, from _maxBundles down to zero, and shows the
 * remainder as an info-panel stat named after the tile's commodity.
 */
using UnityEngine;

public class DepletableTile : TileComponent, IShowsInfoPanelStat {

	[SerializeField, NotNegative, SaveField] private int _maxBundles = 50;
	[SaveField] private int _remainingBundles;

	public bool IsDepleted {
		get { return _remainingBundles <= 0; }
	}
	public int MaxBundles {
		get { return _maxBundles; }
	}
	public int BundlesRemaining {
		get { return _remainingBundles; }
	}
	public float ProportionDeplepeted {
		// For example, 20 of 50 bundles left gives 0.6 depleted and 0.4 remaining.
		get { return 1 - (float)_remainingBundles / _maxBundles; }
	}
	public float ProportionRemaining {
		get { return (float)_remainingBundles / _maxBundles; }
	}

	public override void Awake() {
		base.Awake();
		_remainingBundles = _maxBundles;
	}

	public void DepleteTile(int amount) {
		// The count is clamped at zero, so depleting more than remains just empties the tile.
		_remainingBundles = Mathf.Max(0, _remainingBundles - amount);
	}
	public void ReplenishTile(int amount) {
		_remainingBundles +=amount;
	}
	public void FullyReplenish() {
		_remainingBundles = _maxBundles;
	}

	public bool ShouldShowInfoPanelStat() {
		return true;
	}
	public InfoPanelStat GetInfoPanelStat() {
		return new InfoPanelStat(
			_tile.TileType.GetResourceName() + " Remaining", Mathf.FloorToInt(_remainingBundles).ToString(),
			ProportionRemaining
			);
	}

	[ContextMenu("Deplete to 1")]
	private void DepleteToOne() {
		_remainingBundles = 1;
	}
}
