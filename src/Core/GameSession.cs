/*
 * Per-run singleton holding the game mode and tutorial flag (both marked with SaveField), the
 * chosen game speed, and a random session ID made in Awake. Each frame Update drives
 * Time.timeScale from the speed table and forces it to 0 while paused, as long as UIManager
 * exists. SetGameSpeed also applies the scale at once, before the next Update.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class GameSession : AutoSingletonBehaviour<GameSession>
{
	// Time.timeScale for each GameSpeed
	private static readonly float[] _timeScales = { 0f, 1f, 2f, 4f };

	[SaveField]
	private GameMode _gameMode = GameMode.Normal;
	[SaveField]
	private bool _isShowingTutorial = true;

	private GameSpeed _gameSpeed = GameSpeed.Normal;
	private bool _isNewGame = true;
	private bool _developerCheatsUsed;
	private string _sessionID;

	public bool IsSandbox { get { return _gameMode == GameMode.Sandbox; } }
	public bool IsShowingTutorial { get { return _isShowingTutorial; } }
	public bool IsNewGame { get { return _isNewGame; } internal set { _isNewGame = value; } }
	/// <summary>
	/// Reads MenuManager.Instance on every call, so that singleton must exist whenever this is
	/// checked.
	/// </summary>
	public bool IsPaused { get { return _gameSpeed == GameSpeed.Paused || MenuManager.Instance.IsMenuShowing; } }
	public string SessionID { get { return _sessionID; } }
	public GameSpeed GameSpeed { get { return _gameSpeed; } }

	public override void Awake()
	{
		base.Awake();

		// A fresh GUID each Awake ties this run's analytics events together.
		_sessionID = System.Guid.NewGuid().ToString();
		GameSettings.EnsureInstanceExists();
	}

	// Time stands still while a menu shows over the game
	private void Update()
	{
		// Without a UIManager, an open menu does not stop time, because the table entry for the
		// speed is used. The Paused speed still gives 0 from the table.
		Time.timeScale = IsPaused && UIManager.HasInstance ? 0f : _timeScales[(int)_gameSpeed];
	}

	public void SetGameMode(GameMode mode)
	{
		_gameMode = mode;
	}

	public void SetTutorialMode(bool showTutorial)
	{
		_isShowingTutorial = showTutorial;
	}

	public void SetGameSpeed(GameSpeed speed)
	{
		_gameSpeed = speed;
		// The enum's integer value indexes the four-entry table, so a value outside 0 to 3 throws
		// IndexOutOfRangeException.
		Time.timeScale = _timeScales[(int)speed];
	}

	public void NotifyDeveloperCheatsUsed()
	{
		// The analytics event is sent at most once per session object.
		if (!_developerCheatsUsed)
		{
			_developerCheatsUsed = true;
			Analytics.CustomEvent("DeveloperCheatsUsed", new Dictionary<string, object> { { "SessionID", _sessionID } });
		}
	}
}
