using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the program as the host does (menu scene first) in a fresh engine, with its own save folder.
public abstract class GameTest : IDisposable
{
	protected readonly StringWriter Output = new StringWriter();
	protected readonly ScriptPlayer Player;
	private readonly string _dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		HeadlessHost.Reset();
		Directory.CreateDirectory(_dataPath);
		HeadlessHost.PersistentDataPath = _dataPath;
		Player = new ScriptPlayer(Output);
		Player.Start();
	}

	protected string DataPath { get { return _dataPath; } }

	// Plays the lines as a script and returns what they printed.
	protected string Run(params string[] lines)
	{
		int start = Output.GetStringBuilder().Length;
		Player.RunScript(lines);
		return Output.ToString().Substring(start);
	}

	// Main menu → (tutorial toggle off unless asked) → New Game, then the game scene is up.
	protected void StartNewGame(bool tutorial = false)
	{
		if (!tutorial)
		{
			Run("click TutorialToggle");
		}
		Run("click NewGameButton", "wait 1");
		Assert.True(TileManager.HasInstance);
	}

	// Nothing the run printed is an exception or an error.
	protected void AssertNoErrors()
	{
		string text = Output.ToString();
		Assert.DoesNotContain("Exception", text);
		Assert.DoesNotContain("error:", text);
	}

	public virtual void Dispose()
	{
		HeadlessHost.Reset();
		Directory.Delete(_dataPath, true);
	}
}
