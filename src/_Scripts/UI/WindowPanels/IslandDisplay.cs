/*
 * Panel that lists the islands waiting in the scouting pool and shows scouting progress. Awake
 * builds a ChildPool of IslandTool buttons sized to ScoutManager's pool size. Each Update matches
 * the number of buttons and their labels to the manager, rebuilds the pool summary, and picks the
 * scouting status text and progress fill. Hide also deselects a selected island tool.
 */
using UnityEngine;
using UnityEngine.UI;

public class IslandDisplay : MonoBehaviour
{
	[SerializeField]
	private GameObject _islandToolPrefab;
	[SerializeField]
	private Transform _islandToolParent;
	[SerializeField]
	private Text _poolText;
	[SerializeField]
	private Text _scoutingText;
	[SerializeField]
	private Image _scoutingProgressImage;

	private ChildPool<IslandTool> _islandTools;

	public bool IsShowing { get { return gameObject.activeSelf; } }

	private void Awake()
	{
		// Needs ScoutManager.Instance to exist before this Awake runs.
		_islandTools = new ChildPool<IslandTool>(_islandToolParent, _islandToolPrefab, ScoutManager.Instance.PoolSize);
	}

	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		// An island tool cannot be used while its button is hidden
		if (UIManager.Instance.SelectedTool is IslandTool)
		{
			UIManager.Instance.DeselectTool();
		}
		gameObject.SetActive(false);
	}

	private void Update()
	{
		ScoutManager scoutManager = ScoutManager.Instance;

		// Runs every frame, so buttons appear and disappear as islands enter and leave the pool.
		_islandTools.SetElementCount(scoutManager.NumIslandsInPool);
		for (int i = 0; i < _islandTools.ElementCount; i++)
		{
			Island island = scoutManager.GetIslandFromPool(i);
			_islandTools[i].SetIsland(island);
			string tiles = string.Empty;
			// Casting 0 to count-1 to TileType assumes the enum values are contiguous from 0.
			for (int t = 0; t < EnumUtils.GetCount<TileType>(); t++)
			{
				int count = island.GetNumTilesOfType((TileType)t);
				// The first type with tiles is prefixed by ": " and later ones by ", ", with
				// camel-case names split into words; types with no tiles are left out.
				tiles += count == 0 ? string.Empty : (tiles.Length == 0 ? ": " : ", ") + count + " " + ((TileType)t).ToString().SplitCamelCase();
			}
			_islandTools[i].GetComponentInChildren<Text>().text = island.NumTiles + " tiles" + tiles;
		}

		_poolText.text = "Islands: " + scoutManager.NumIslandsInPool + "/" + scoutManager.PoolSize + " (" + scoutManager.GetNumTilesInPool() + " tiles)";

		// No scouting in tutorial mode; special scouting advances instead of the normal mission while it is not paused
		float progress = 0f;
		string scoutingText = string.Empty;
		// Priority: special scouting that is not paused comes first, then a full pool, then normal
		// scouting. Otherwise the text is empty and the bar is empty.
		if (!scoutManager.IsInTutorialMode)
		{
			if (scoutManager.IsSpecialScouting && !scoutManager.IsSpecialScoutingPaused)
			{
				progress = scoutManager.ProportionSpecialScoutingComplete;
				// P0 gives a whole percentage in the current culture, for example 0.456 becomes
				// 46%.
				scoutingText = "Special scouting: " + progress.ToString("P0");
			}
			else if (scoutManager.IsPoolFull)
			{
				scoutingText = "Island pool full";
			}
			else if (scoutManager.IsScouting)
			{
				progress = scoutManager.ProportionScoutingComplete;
				scoutingText = "Scouting: " + progress.ToString("P0") + " (" + StringUtils.GetTimeString(scoutManager.ScoutTimeRemaining) + ")";
			}
		}
		_scoutingText.text = scoutingText;
		// Progress stays 0 when the pool is full or special scouting is paused, so the bar empties
		// then.
		_scoutingProgressImage.fillAmount = progress;
	}
}
