using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the program as the host does (menu scene first; a development build if asked) in a fresh engine, with its
// own save folder.
public abstract class GameTest : IDisposable
{
	protected readonly StringWriter Output = new StringWriter();
	protected readonly ScriptPlayer Player;
	/// <summary>
	/// A new folder for each test, so saves never carry over between tests.
	/// </summary>
	private readonly string _dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

	protected GameTest(bool developmentBuild = false)
	{
		// Reset here and again in Dispose. Tests run one at a time (see the assembly attribute)
		// because they share the host and its singletons.
		HeadlessHost.Reset();
		Directory.CreateDirectory(_dataPath);
		HeadlessHost.PersistentDataPath = _dataPath;
		Player = new ScriptPlayer(Output, developmentBuild);
		Player.Start();
	}

	protected string DataPath { get { return _dataPath; } }

	// Plays the lines as a script and returns what they printed.
	protected string Run(params string[] lines)
	{
		// Remembers where the output ends, so only this script's lines are returned.
		int start = Output.GetStringBuilder().Length;
		Player.RunScript(lines);
		return Output.ToString().Substring(start);
	}

	// Main menu → (tutorial toggle off unless asked) → New Game, then the game scene is up.
	protected void StartNewGame(bool tutorial = false)
	{
		if (!tutorial)
		{
			// The toggle is on by default, and this click turns the tutorial off.
			Run("click TutorialToggle");
		}
		Run("click NewGameButton", "wait 1");
		Assert.True(TileManager.HasInstance);
	}

	protected static int Matter { get { return global::Player.Instance.Matter; } }

	// Opens the category (none for roads), builds the tool's building at hex "X Y Z", then puts tool and category away.
	protected void Build(string category, string building, string at)
	{
		// "wait 0" stands in for the category click (roads need no category), so the steps stay
		// the same. The two right presses drop the tool, then the category.
		Run(category == null ? "wait 0" : "click " + category + "Button", "wait 0.1", "click " + building + " (Build Tool)", "point " + at, "press left", "press right", "press right");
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
		// Deletes the folder and everything the test saved in it.
		Directory.Delete(_dataPath, true);
	}
}
