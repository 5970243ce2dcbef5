using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns a random number of weighted decorations, without repeats, on a new tile; during scene
/// loading it does nothing, because Tile.Start restores the saved ones.
/// </summary>
public class SpawnDecorations : TileComponent {
	[SerializeField] private int _minimumDecorations = 0;
	[SerializeField] private int _maximumDecorations = 1;
	[SerializeField] private GameObjectFloatPair[] _spawnableDecorations;

	private ProbabilitySet<GameObject> _spawnSet;

	private void Start() {
		if (!AutoSingletonBehaviour<SceneLoader>.Instance.IsCurrentlyLoading) {
			// The int maximum is exclusive, so adding 1 makes it inclusive: bounds of 0 and 1 give
			// 0 or 1 decorations.
			int numberOfDecorations = Random.Range(_minimumDecorations, _maximumDecorations + 1);
			_spawnSet = ProbabilitySet<GameObject>.FromPairArray(_spawnableDecorations);
			for (int i = 0; i < numberOfDecorations; i++) {
				GameObject prefab = _spawnSet.Choose();
				if (prefab != null) {
					Instantiate(prefab, transform.position, Quaternion.identity);
					// Removing the chosen prefab stops it from spawning twice.
					_spawnSet.Remove(prefab);
				}
			}
		}
	}
}
