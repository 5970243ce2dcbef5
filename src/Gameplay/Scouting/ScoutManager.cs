/*
 * Runs the island-scouting loop: a timed mission fills a pool of islands for the player to place,
 * a new mission starts by itself whenever the pool has room, and special missions yield a
 * single-tile island or a monolith. Update advances at most one mission timer per frame, gives an
 * unpaused special mission priority, speeds time a hundredfold during paid quick scouting and
 * freezes all timers in tutorial mode. Scouts are spawned outbound at mission start and inbound
 * when the time left drops to a scout's flight time. Each completed normal mission makes the next
 * one longer.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScoutManager : SingletonBehaviour<ScoutManager>
{
    [SerializeField]
    private GameObject _scoutPrefab;
    [SerializeField]
    private float _scoutingTime;
    /// <summary>
    /// Added to _effectiveScoutingTime after every completed normal mission.
    /// </summary>
    [SerializeField]
    private float _scoutingTimeIncrease;
    /// <summary>
    /// Indexed by SpecialScoutingType, so it needs one entry per value of that enum.
    /// </summary>
    [SerializeField, EnumIndexed(typeof(SpecialScoutingType))]
    private float[] _specialScoutingTime;
    /// <summary>
    /// Indexed by TileType; Start reads one minimum tile count per tile type from it.
    /// </summary>
    [SerializeField, EnumIndexed(typeof(TileType))]
    private int[] _guaranteedStartingTileCounts;
    [SerializeField, NotNegative, SaveField]
    private int _poolSize = 5;
    [SerializeField, NotNegative]
    private int _startingIslands = 5;
    [SerializeField, NotNegative]
    private int _discardCostPerTile = 30;
    [SerializeField]
    private int _quickScoutingCost = 30;
    [SerializeField, SaveField]
    private bool _tutorialMode;


    [SaveField]
    private List<Island> _islandsInPool = new List<Island>();
    /// <summary>
    /// Length of the next normal mission before the player's scouting bonus is subtracted; Awake
    /// sets it to _scoutingTime.
    /// </summary>
    [SaveField]
    private float _effectiveScoutingTime;
    [SaveField]
    private bool _isScouting;
    [SaveField]
    private bool _isSpecialScouting;
    [SaveField]
    private bool _isQuickScouting;

    [SaveField]
    private float _currentScoutTime;
    [SaveField]
    private float _currentSpecialScoutTime;
    /// <summary>
    /// Null while no special mission is active; the special-scouting properties read .Value and
    /// must only be used while a mission runs.
    /// </summary>
    [SaveField]
    private SpecialScoutingType? _currentSpecialScoutingType;
    private int _numDiscardableTiles;
    [SaveField]
    private int _numIslandsPlaced;
    [SaveField]
    private float _scoutingTimeBonus;

    private IslandGenerator _basicGenerator;
    private LoadedIslandGenerator _tutorialGenerator;

    private bool _isSpecialScoutingPaused;

    /// <summary>
    /// Copied from the scout prefab's FlightTime in Awake and used as the point at which the
    /// returning scout is launched.
    /// </summary>
    private float _scoutUnitLifetime;

    public int NumIslandsPlaced { get { return _numIslandsPlaced; } }
    public int PoolSize { get { return _poolSize; } }
    public int NumIslandsInPool { get { return _islandsInPool.Count; } }
    /// <summary>
    /// Uses &gt;= because the starting islands and tutorial islands are added without a size check,
    /// so the pool can grow past _poolSize.
    /// </summary>
    public bool IsPoolFull { get { return _islandsInPool.Count >= _poolSize; } }
    public bool IsInTutorialMode { get { return _tutorialMode; } }
    /// <summary>
    /// Example: an effective time of 60 and a bonus of 5 give a 55-second mission; after 22 seconds
    /// this reads 0.4 and ScoutTimeRemaining reads 33.
    /// </summary>
    public float ProportionScoutingComplete { get { return _currentScoutTime / (_effectiveScoutingTime - _scoutingTimeBonus); } }
    public float ScoutTimeRemaining { get { return _effectiveScoutingTime - _scoutingTimeBonus - _currentScoutTime; } }
    public float ProportionSpecialScoutingComplete { get { return _currentSpecialScoutTime / _specialScoutingTime[(int)_currentSpecialScoutingType.Value]; } }
    public float SpecialScoutTimeRemaining { get { return _specialScoutingTime[(int)_currentSpecialScoutingType.Value] - _currentSpecialScoutTime; } }
    public int NumDiscardableTiles { get { return _numDiscardableTiles; } }
    public int DiscardCostPerTile { get { return _discardCostPerTile; } }
    public int QuickScoutCost { get { return _quickScoutingCost; } }

    public bool IsScouting { get { return _isScouting; } }
    public bool IsSpecialScouting { get { return _isSpecialScouting; } }
    public bool IsSpecialScoutingPaused { get { return _isSpecialScoutingPaused; } }
    public bool IsQuickScouting { get { return _isQuickScouting; } }

    public enum SpecialScoutingType
    {
        SingleTile,
        Monolith
    }

    public SpecialScoutingType CurrentSpecialScoutingType { get { return _currentSpecialScoutingType.Value; } }

    public override void Awake()
    {
        base.Awake();
        
        _basicGenerator = GetComponent<IslandGenerator>();
        _tutorialGenerator = GetComponent<LoadedIslandGenerator>();
        _effectiveScoutingTime = _scoutingTime;
        _scoutUnitLifetime = _scoutPrefab.GetComponent<Scout>().FlightTime;
    }

    /// <summary>
    /// Increases the number of tiles eligible for discarding (bulk scouting bonus)
    /// </summary>
    public void IncreaseNumDiscardableTiles(int additionalTiles)
    {
        _numDiscardableTiles += additionalTiles;
    }

    /// <summary>
    /// Add initial starting islands to the pool
    /// </summary>
    private void Start()
    {
        // Tutorial mode is copied from the session every time Start runs, but the pool is filled
        // only for a new game.
        _tutorialMode = AutoSingletonBehaviour<GameSession>.Instance.IsShowingTutorial;

        if (AutoSingletonBehaviour<GameSession>.Instance.IsNewGame)
        {
            if (_tutorialMode)
            {
                _islandsInPool.Add(_tutorialGenerator.Generate(0));
            }
            else
            {
                // normal playing mode
                for (int i = 0; i < _startingIslands; i++)
                {
                    _islandsInPool.Add(_basicGenerator.Generate());
                }

                // add random tiles to guarantee minimum counts of certain tile types in starting field
                for (int i = 0; i < EnumUtils.GetCount<TileType>(); i++)
                {
                    // Each pass picks a random pool island and adds one tile of this type next to
                    // it until the pool's total reaches the target; a target of 3 with 1 present
                    // adds two tiles.
                    while (GetNumTilesOfType(_islandsInPool, (TileType)i) < _guaranteedStartingTileCounts[i])
                    {
                        Island island = RandomUtils.Choose(_islandsInPool);
                        island.AddTile(island.GetEmptyNeighbour(), (TileType)i);
                    }
                }
            }
        }
    }

    private void AddIslandToPool(Island island)
    {
        _islandsInPool.Add(island);
        SingletonBehaviour<UIManager>.Instance.SetButtonPulsing(HUDElement.IslandTools);


        // Checked after the island is added, so the island that fills the pool raises the urgent
        // notification instead of the normal one.
        if (IsPoolFull)
        {
            SingletonBehaviour<UIManager>.Instance.ShowNotification("Island Pool Full", NotificationPriority.Urgent, "Open the scouting panel to place islands", OpenScoutingPanel);
        }
        else
        {
            SingletonBehaviour<UIManager>.Instance.ShowNotification("New Island Found", NotificationPriority.Normal, "Open the scouting panel to place islands", OpenScoutingPanel);
        }
    }

    /// <summary>
    /// Generates the next in the sequence of tutorial islands and adds it to the pool
    /// </summary>
    public void AddTutorialIslandToPool(int index)
    {
        _islandsInPool.Add(_tutorialGenerator.Generate(index));
    }


    /// <summary>
    /// Called when player wants to see info on new islands in pool
    /// </summary>
    private void OpenScoutingPanel()
    {

        SingletonBehaviour<UIManager>.Instance.Toolbar.HideBuildingCategory();

        SingletonBehaviour<UIManager>.Instance.IslandDisplay.Show();
    }

    public int GetNumTilesInPool()
    {
        int tileCount = 0;

        for (int i = 0; i < _islandsInPool.Count; i++)
        {
            tileCount += _islandsInPool[i].NumTiles;
        }

        return tileCount;
    }

    public int GetNumTilesOfType(List<Island> islands, TileType tileType)
    {
        int tileCount = 0;

        for (int i = 0; i < islands.Count; i++)
        {
            tileCount += islands[i].GetNumTilesOfType(tileType);
        }

        return tileCount;

    }

    public void StartScoutMission()
    {
        _isScouting = true;
        _currentScoutTime = 0f;
        // The bonus is read once per mission and stays fixed until the mission ends.
        _scoutingTimeBonus = Player.Instance.GetGlobalBonus(GlobalBonus.ScoutingTime);

        LaunchNewScout(false);
    }

    public void StartSpecialScoutMission(SpecialScoutingType specialScoutingType)
    {
        _isSpecialScouting = true;
        _currentSpecialScoutTime = 0f;
        _currentSpecialScoutingType = specialScoutingType;

        LaunchNewScout(false);
    }

    public void StartQuickScouting()
    {
        // The flag is set only if the cost is paid; it is cleared when either kind of mission
        // completes.
        if (SingletonBehaviour<Player>.Instance.TrySpendMatter(SingletonBehaviour<ScoutManager>.Instance.QuickScoutCost))
        {
            _isQuickScouting = true;
        }
    }

    public void PauseSpecialScouting()
    {
        _isSpecialScoutingPaused = true;
    }

    public void UnPauseSpecialScouting()
    {
        _isSpecialScoutingPaused = false;
    }

    public void CompleteCurrentScoutingMission()
    {
        _isQuickScouting = false;
        _isScouting = false;
        AddIslandToPool(_basicGenerator.Generate());
        // With _scoutingTime 60 and an increase of 10, missions last 60, 70 and then 80 seconds
        // before the bonus is subtracted.
        _effectiveScoutingTime += _scoutingTimeIncrease;

        // A paused special mission resumes once this new island has filled the pool.
        if (_isSpecialScouting && _isSpecialScoutingPaused && IsPoolFull)
        {
            _isSpecialScoutingPaused = false;
        }
    }

    public void CompleteCurrentSpecialScoutingMission()
    {
        _isQuickScouting = false;
        _isSpecialScouting = false;

        // A null type matches neither case and adds nothing; the type is reset to null afterwards
        // to mark that no special mission is running.
        switch (_currentSpecialScoutingType)
        {
            case SpecialScoutingType.SingleTile:
                AddIslandToPool(_basicGenerator.Generate(1));
                break;
            case SpecialScoutingType.Monolith:
                SingletonBehaviour<MonolithManager>.Instance.DiscoverNewMonolith();
                break;
        }

        _currentSpecialScoutingType = null;
    }

    public Island GetIslandFromPool(int index)
    {
        return _islandsInPool[index];
    }

    public void SetTutorialMode(bool on)
    {
        _tutorialMode = on;
    }

    public void PlaceIsland(Island island, IslandPreview islandPreview)
    {
        _numIslandsPlaced++;

        // Removing the island frees a pool slot, which lets Update start or resume normal scouting
        // on the next frame.
        _islandsInPool.Remove(island);

        islandPreview.CreateIsland();
        SingletonBehaviour<UIManager>.Instance.DeselectTool();
    }

    private void Update()
    {
        float deltaTime = Time.deltaTime;

        // All timers stop in tutorial mode, so islands arrive only through
        // AddTutorialIslandToPool.
        if (_tutorialMode) 
            return;

        if (_isQuickScouting)
            deltaTime *= 100f;

        // While a special mission is paused this test fails and control falls through to the
        // normal-scouting branch, which keeps progressing.
        if (_isSpecialScouting && !_isSpecialScoutingPaused)
        {
            float previousScoutTimeRemaining = SpecialScoutTimeRemaining;

            if (_currentSpecialScoutingType == SpecialScoutingType.SingleTile && IsPoolFull)
            {
                // do nothing--don't do special scouting if special scouting will fill the pool, since the mission can't be completed properly
            }
            else
            {
                _currentSpecialScoutTime += deltaTime;
            }

            // Launches the inbound scout once, on the frame the time left drops past the flight
            // time: with a 3-second flight, going from 3.1 to 2.9 seconds left triggers it, and
            // later frames fail the first test.
            if (_scoutUnitLifetime < previousScoutTimeRemaining && _scoutUnitLifetime >= SpecialScoutTimeRemaining)
            {
                LaunchNewScout(true);
            }

            if (_currentSpecialScoutTime >= _specialScoutingTime[(int)_currentSpecialScoutingType.Value])
            {
                CompleteCurrentSpecialScoutingMission();
            }
        }
        else if (_isScouting)
        {
            // A full pool freezes the normal mission's timer until an island is placed.
            if (!IsPoolFull)
            {

                float previousScoutTimeRemaining = ScoutTimeRemaining;

                _currentScoutTime += deltaTime;

                if (_scoutUnitLifetime < previousScoutTimeRemaining && _scoutUnitLifetime >= ScoutTimeRemaining)
                {
                    LaunchNewScout(true);
                }

                if (_currentScoutTime >= _effectiveScoutingTime - _scoutingTimeBonus)
                {
                    CompleteCurrentScoutingMission();
                }
            }
        }
        else if (!IsPoolFull)
        {
            // With no mission running and room in the pool, a new mission begins at once and
            // launches its outbound scout.
            StartScoutMission();
        }
    }

    /// <summary>
    /// incoming is false for the scout sent at mission start and true for the one launched as the
    /// mission nears its end.
    /// </summary>
    private void LaunchNewScout(bool incoming)
    {
        Scout scout = GameObject.Instantiate(_scoutPrefab).GetComponent<Scout>();

        scout.Setup(incoming);
    }

 
}
