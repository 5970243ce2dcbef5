/*
 * Tracks how many Zardim monoliths are connected and runs a stability countdown that each
 * connection resets. Awake and Start prepare the prefab pool and spawn the starting monoliths for
 * a new non-tutorial game. FindMonolithPosition picks a free spot a set distance off the land, and
 * SpawnMonolith places a prefab on a patch of plains tiles. Update drains the timer, showing at
 * most one threshold warning per frame and a crumbling warning when it hits zero. ConnectMonolith
 * and BuildGoalMonolith raise the count, restore full stability and show the win dialog once the
 * count reaches the requirement.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Analytics;
using System;

/// <summary>
/// Manages placement of Monoliths and island stability.
/// </summary>
public class MonolithManager : SingletonBehaviour<MonolithManager> {
	[SerializeField]
	private GameObject[] _monolithPrefabs;
	[SerializeField]
	private int _numMonolithsRequired = 10;
	[SerializeField]
	private int _numStartingMonoliths;
	[SerializeField]
	private IntRange _monolithDistanceFromLand;

	[SerializeField, NotNegative]
	private float _tileDecayRate = 0.01f;
	[SerializeField, NotNegative]
	private float _minutesOfStability;
	[SerializeField, NotNegative]
	private float _stabilityPerNeighbour = 0.2f;
	[SerializeField, NotNegative]
	private float _buildingStabilityModifier = 0.25f;
	[SerializeField, Tooltip("The percentages at which the player should be notified of the remaining stable time")]
	private float[] _notificationPercentages;
	[SerializeField]
	private int _numTilesToFail = 10;

	[SaveField]
	private int _numMonolithsConnected;
	[SaveField]
	private float _stabilityTimeRemaining;
	[SaveField]
	private bool _tutorialMode;

	/// <summary>
	/// Prefabs not yet spawned, which are chosen before any repeats. It grows through
	/// AddAvailableMonolith and shrinks only through RemoveMonolithTypeFromPool.
	/// </summary>
	private List<GameObject> _unusedMonolithPrefabs;
	/// <summary>
	/// Holds one flag per entry of _notificationPercentages, so each warning shows once per
	/// stability cycle. RestoreStability clears these flags.
	/// </summary>
	private bool[] _notificationsFired;
	/// <summary>
	/// Counts the tiles reported by AddTileFallen since the last restore, capped at
	/// _numTilesToFail.
	/// </summary>
	private int _numTilesFailed;


	#region Properties

	/// <summary>
	/// Fraction of full stability left, where full is _minutesOfStability in seconds. With 10
	/// minutes set and 150 seconds left this is 150 / 600 = 0.25.
	/// </summary>
	public float StabilityProportionRemaining {
		get { return _stabilityTimeRemaining / (_minutesOfStability * 60f); }
	}
	public float StabilityTimeRemaining {
		get { return _stabilityTimeRemaining; }
	}
	public float TileDecayRate {
		get { return _tileDecayRate; }
	}
	public float StabilityPerNeighbour {
		get { return _stabilityPerNeighbour; }
	}
	public float BuildingStabilityModifier {
		get { return _buildingStabilityModifier; }
	}
	public bool IsCrumbling {
		get { return _stabilityTimeRemaining <= 0; }
	}
	public int NumMonolithsActivated {
		get { return _numMonolithsConnected; }
	}
	public int NumMonolithsRequired {
		get { return _numMonolithsRequired; }
	}
	public bool MonolithGoalReached {
		get { return _numMonolithsConnected >= _numMonolithsRequired; }
	}

	#endregion Properties


	#region Unity Callbacks

	public override void Awake() {
		base.Awake();

		// Must be allocated before RestoreStability, which loops over this array to clear it.
		_notificationsFired = new bool[_notificationPercentages.Length];
		RestoreStability();
		_unusedMonolithPrefabs = new List<GameObject>(_monolithPrefabs);
	}

	void Start() {
		// The saved tutorial flag is overwritten here by the session's current tutorial state.
		_tutorialMode = GameSession.Instance.IsShowingTutorial;

		if (GameSession.Instance.IsNewGame && !_tutorialMode) {
			for (int i = 0; i < _numStartingMonoliths; i++) {
				SpawnMonolith(FindMonolithPosition());
			}
		}
	}

	public void SetTutorialMode(bool on) {
		_tutorialMode = on;
	}

	#endregion Unity Callbacks


	#region Public Methods

	public void ConnectMonolith(Monolith monolith) {
		Analytics.CustomEvent("MonolithConnected", new Dictionary<string, object>
			{
				{ "SessionID", GameSession.Instance.SessionID }
			});

		// Each connection adds one and resets the timer and warnings to full. The win dialog below
		// appears only on the connection that makes the count equal the requirement, not on later
		// ones.
		_numMonolithsConnected++;
		RestoreStability();

		Sound.Play(Sound.SockMonolith, tag:"AudioSound");

		if (!GameSession.Instance.IsSandbox && _numMonolithsConnected == _numMonolithsRequired) {
			UIManager.Instance.ChoiceDialog.Show(
				"Congratulations! You've connected enough Zardims and succesfully stabilized the world!\n\nThank you for playing! Your time was: " + StringUtils.GetTimeString(Player.Instance.PlayDuration),
				"Keep playing"
				);
		}
	}

	public void BuildGoalMonolith() {
		Analytics.CustomEvent("GoalMonolithBuilt", new Dictionary<string, object>
			{
				{ "SessionID", GameSession.Instance.SessionID }
			});

		// Below the requirement the count jumps straight to it: with 10 required and 4 connected
		// it becomes 10 and the win dialog shows. At or above the requirement, each further build
		// adds one and no dialog appears.
		if (_numMonolithsConnected < _numMonolithsRequired) {
			_numMonolithsConnected = _numMonolithsRequired;//this basically lets us build bonus urzardims
		}
		else {
			_numMonolithsConnected++;
		}
		RestoreStability();
		Sound.Play(Sound.SockMonolith, tag:"AudioSound");

		if (!GameSession.Instance.IsSandbox && _numMonolithsConnected == _numMonolithsRequired) {
			UIManager.Instance.ChoiceDialog.Show(
				"Congratulations! You've built the UrZardim and succesfully stabilized the world!\n\nThank you for playing! Your time was: " + StringUtils.GetTimeString(Player.Instance.PlayDuration),
				"Keep playing"
				);
		}
	}

	public void DiscoverNewMonolith() {
		HexCoordinate monolithCoordinate = FindMonolithPosition();
		SpawnMonolith(monolithCoordinate);

		UIManager.Instance.ShowNotification("Zardim Found", NotificationPriority.Informative, monolithCoordinate.GetCartesian());
	}

	private HexCoordinate FindMonolithPosition() {
		// Anchor candidates are tiles with three or fewer neighbours, so anchors sit where the
		// land has open sides.
		List<Tile> landTiles = new List<Tile>();
		foreach (Tile tile in TileManager.Instance.AllTiles) {
			if (TileManager.Instance.GetNeighbours(tile).Length <= 3) {
				landTiles.Add(tile);
			}
		}

		// Makes up to 100 random tries. If none succeeds the method throws, and both Start and
		// DiscoverNewMonolith let that exception through.
		for (int i = 0; i < 100; i++) {
			bool neighbourHasMonolith = false;

			Tile anchor = RandomUtils.Choose(landTiles);

			// For the first 50 tries, an anchor next to an existing monolith is rejected. Later
			// tries allow it, so the search can still succeed along crowded edges.
			if (i < 50f) {
				foreach (var neighbour in TileManager.Instance.GetNeighbours(anchor)) {
					if (neighbour.HasBuilding && neighbour.Building.IsTypeOf<Monolith>()) {
						neighbourHasMonolith = true;
						break;
					}
				}
				if (neighbourHasMonolith) {
					continue; // Skip anchors with neighbours that have Monoliths for now
				}
			}

			// The candidate lies in a random direction from the anchor, at a distance drawn from
			// _monolithDistanceFromLand, converted back to a hex coordinate.
			HexCoordinate monolithPosition = anchor.Coordinate + HexCoordinate.FromCartesian(UnityEngine.Random.insideUnitCircle.normalized * _monolithDistanceFromLand.ChooseRandom());

			if (!TileManager.Instance.IsPositionValid(monolithPosition)) {
				continue;
			}

			// The candidate is rejected if any in-grid hex within the minimum distance is
			// occupied. Hexes outside the grid don't count as conflicts.
			List<HexCoordinate> minRadiusCoords = monolithPosition.GetCoordinatesInRadius(_monolithDistanceFromLand.Min);

			bool conflictFound = false;
			for (int j = 0; j < minRadiusCoords.Count; j++) {
				if (TileManager.Instance.IsPositionValid(minRadiusCoords[j]) &&
					(!TileManager.Instance.IsPositionEmpty(minRadiusCoords[j]))) {
					conflictFound = true;
					break;
				}
			}

			if (!conflictFound) {
				return monolithPosition;
			}
		}

		throw new UnityException("Nowhere for a monolith. We done screwed up.");
	}

	/// <summary>
	/// Selects a random monolith prefab (aka variety) to spawn and instantiates it at the passed in hex. Ought to invoke some ceremony.
	/// </summary>
	/// <param name="coordinate">Proposed position.</param>
	private void SpawnMonolith(HexCoordinate coordinate) {
		GameObject chosenMonolithPrefab;
		// if we haven't generated all varieties of monolith, then choose from a pool of varieties that we haven't seen spawn yet so that we can see each once before duplicates
		if (_unusedMonolithPrefabs.Count > 0) {
			// Choosing from the unused pool doesn't remove the prefab; that happens only in
			// RemoveMonolithTypeFromPool.
			chosenMonolithPrefab = RandomUtils.Choose(_unusedMonolithPrefabs);
		}
		else {
			chosenMonolithPrefab = RandomUtils.Choose(_monolithPrefabs);
		}
		// spawn plains tiles below monoliths so they don't look weird
		List<HexCoordinate> tileCoords = coordinate.GetCoordinatesInRadius(1);
		// Plains tiles fill the target hex and its ring of neighbours, and then the monolith
		// prefab goes on the centre hex.
		for (int tileIndex = 0; tileIndex < tileCoords.Count; tileIndex++) {
			GameObject.Instantiate(
				TileManager.Instance.GetTilePrefab(TileType.Plains),
				tileCoords[tileIndex].GetCartesian().ToVector3(),
				Quaternion.identity);
		}
		GameObject.Instantiate(
			chosenMonolithPrefab,
			coordinate.GetCartesian().ToVector3(),
			Quaternion.identity);
	}

	public void RemoveMonolithTypeFromPool(Type monolithType) {
		for (int i = 0; i < _unusedMonolithPrefabs.Count; i++) {
			// Matches on the exact runtime type of the prefab's Monolith component and removes
			// only the first match. A type not in the pool leaves the pool unchanged.
			if (_unusedMonolithPrefabs[i].GetComponent<Monolith>().GetType() == monolithType) {
				_unusedMonolithPrefabs.RemoveAt(i);
				return;
			}
		}
	}

	private void RestoreStability() {
		_numTilesFailed = 0;
		// Sets full stability in seconds. It also clears the fallen-tile count and the warning
		// flags, so every warning and the failure message can fire again.
		_stabilityTimeRemaining = _minutesOfStability * 60f;

		for (int i = 0; i < _notificationsFired.Length; i++) {
			_notificationsFired[i] = false;
		}
	}

	public MonolithBonusLevel GetCurrentBonusLevel() {
		// Thresholds are strict, so exactly 0.75 gives Half and exactly 0.25 gives Normal. An
		// empty timer also gives Normal.
		if (StabilityProportionRemaining > 0.75f) {
			return MonolithBonusLevel.Highest;
		}
		if (StabilityProportionRemaining > 0.50f) {
			return MonolithBonusLevel.Half;
		}
		if (StabilityProportionRemaining > 0.25f) {
			return MonolithBonusLevel.Quarter;
		}
		return MonolithBonusLevel.Normal;
	}

	void Update() {
		// The timer freezes in sandbox, in tutorial mode, and once the goal count is reached.
		if (!GameSession.Instance.IsSandbox && !MonolithGoalReached && !_tutorialMode) {
			float previousTimeRemaining = _stabilityTimeRemaining;
			// Clamped at zero so IsCrumbling holds and the proportion never goes negative.
			_stabilityTimeRemaining = Mathf.Max(0, _stabilityTimeRemaining - UnityEngine.Time.deltaTime);

			//fire off the next notification if need be. We only do one per update, since I doubt my code to properly handle the situation where several fire off in the same frame.
			for (int i = 0; i < _notificationPercentages.Length; i++) {
				// Entries are compared against the 0 to 1 proportion, so they need that scale.
				// With an entry of 0.5 and 10 minutes, the warning fires once time drops below 300
				// seconds and reads 5m, since 299.9 / 60 rounds to 5. Only the first unfired
				// threshold that has been passed shows each frame; any others follow on later
				// frames.
				if (!_notificationsFired[i] && StabilityProportionRemaining < _notificationPercentages[i]) {
					int numMinutesRemainingRounded = Mathf.RoundToInt(_stabilityTimeRemaining / 60f);
					UIManager.Instance.ShowNotification(numMinutesRemainingRounded + "m until Destablilization", NotificationPriority.Normal, "Connect a Zardim to the Collegium with a road to reset stability");
					_notificationsFired[i] = true;
					break;
				}
			}

			// Fires only on the frame the timer crosses from positive to zero, not on every
			// crumbling frame.
			if (_stabilityTimeRemaining <= 0 && previousTimeRemaining > 0) {
				Analytics.CustomEvent("CrumblingStarted", new Dictionary<string, object>
					{
						{ "SessionID", GameSession.Instance.SessionID }
					});

				UIManager.Instance.ShowNotification("Island Crumbling!", NotificationPriority.Disastrous, "Connect a Zardim to the Collegium with a road to reset stability");
			}
		}
	}

	/// <summary>
	/// These ranges match the thresholds used in GetCurrentBonusLevel.
	/// </summary>
	public string GetToolTipText(MonolithBonusLevel bonusLevel) {
		switch (bonusLevel) {
		case MonolithBonusLevel.Normal:
			return "Island Stability is between 0% and 25%";
		case MonolithBonusLevel.Quarter:
			return "Island Stability is between 25% and 50%";
		case MonolithBonusLevel.Half:
			return "Island Stability is between 50% and 75%";
		case MonolithBonusLevel.Highest:
			return "Island Stability is between 75% and 100%";
		default:
			return "IMPOSSIBLE! ¯\\_(ツ)_/¯";
		}
	}

	public void AddAvailableMonolith(GameObject monolithPrefab) {
		// Grows the serialized array by one so the new prefab stays eligible after the unused pool
		// runs out. It also adds the prefab to the unused pool, so it is among those picked before
		// repeats.
		GameObject[] updatedArray = new GameObject[_monolithPrefabs.Length + 1];
		_monolithPrefabs.CopyTo(updatedArray, 0);
		updatedArray[_monolithPrefabs.Length] = monolithPrefab;
		_monolithPrefabs = updatedArray;

		_unusedMonolithPrefabs.Add(monolithPrefab);
	}

	public void AddTileFallen() {
		// Counting stops at _numTilesToFail, so the failure message shows once per stability
		// cycle, on the fall that reaches the limit.
		if (_numTilesFailed < _numTilesToFail) {
			_numTilesFailed++;

			if (_numTilesFailed >= _numTilesToFail) {
				UIManager.Instance.ShowTutorial(
					"It seems like the Zardim could not all be reached in time." +
					"\n\n<i>You can start a new game, or keep playing to try save this one.</i>",
					new Vector2(-100, -100));
			}
		}
	}

	#endregion Public Methods
}
