/*
 * Saves and loads games through the menus and the save system. It covers the slot file and its
 * summary, and a full round trip from the main menu that restores world, workers, scouting pool,
 * Matter, stability and research. It also covers loading over a sandbox from the pause menu, the
 * human-readable test save, and slot summaries in the load menu. Save opens the pause and save
 * menus and clicks a slot. Load clicks a slot and steps frames until the scene loader has started
 * and finished. Pool turns the scouting pool's islands into text, so two pools compare as strings.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SaveLoadTests : GameTest
{
	// Pause menu → Save → slot; returns the save menu as shown after the click.
	private string Save(int slot)
	{
		// Two runs, so the returned text holds only what the slot click printed.
		Run("key Escape", "click SaveButton");
		return Run("click Slot " + slot, "show");
	}

	// Load menu (of the menu showing) → slot, then frames until the loader has finished.
	private void Load(int slot)
	{
		Run("click LoadButton", "click Slot " + slot);
		bool seen = false;
		// Steps until loading has been seen and has then ended, capped at 100 frames; requiring
		// seen keeps the loop from stopping before loading begins.
		for (int i = 0; i < 100 && (!seen || SceneLoader.Instance.IsCurrentlyLoading); i++)
		{
			HeadlessHost.RunFrame(ScriptPlayer.Step);
			seen |= SceneLoader.Instance.IsCurrentlyLoading;
		}
		// Fails if loading never started within the cap.
		Assert.True(seen);
	}

	private static void Research(string name, float science)
	{
		TechManager.Instance.StartResearch(UnityEngine.Object.FindObjectsOfType<Technology>().First(t => t.name == name));
		// The science paid can be less than the cost, leaving the research part done.
		TechManager.Instance.GainScience(science);
	}

	private static string Pool()
	{
		ScoutManager scouts = ScoutManager.Instance;
		return string.Join("|", Enumerable.Range(0, scouts.NumIslandsInPool).Select(i => scouts.GetIslandFromPool(i))
			.Select(island => string.Join(",", Enumerable.Range(0, island.NumTiles).Select(t => island.GetCoordinate(t) + " " + island.GetTileType(t)))));
	}

	[Fact]
	public void SavingFromThePauseMenuWritesTheSlotFileAndShowsItsSummary()
	{
		StartNewGame();
		Run("click Road (Build Tool)", "point 1 -1 0", "press left", "press right");
		string screen = Save(1);
		string file = Path.Combine(DataPath, "Slot1.sav");
		// Backslashes become slashes on both sides, so the path matches on any platform.
		Assert.Contains("Saved File: " + file.Replace('\\', '/'), screen.Replace('\\', '/'));
		Assert.Contains("Slot 1\nMenuCanvas/SaveMenu/Slots/Save Slot(Clone)/Stat Names/Play Time: Play time", screen);
		// The summary starts with today's date.
		Assert.Contains("Save Slot(Clone)/Main: " + DateTime.Now.ToString("yy/MM/dd"), screen);
		Assert.Contains("Stats/Play Time: " + StringUtils.GetTimeString(global::Player.Instance.PlayDuration), screen);
		Assert.Contains("Stats/Zardim: 0\n", screen);
		Assert.Contains("Stats/Tiles: " + TileManager.Instance.NumTiles + "\n", screen);
		// Reads the slot back with the default encryption and GZIP; its JSON starts with the
		// metadata and holds the road.
		string json = ObjectSerializer.FileToObject<string>(file, Encryption.Scheme.Default, Compression.Scheme.GZIP);
		Assert.StartsWith("{\"Metadata\":", json);
		Assert.Contains("{\"name\":\"Road\"", json);
		AssertNoErrors();
	}

	[Fact]
	public void LoadingASlotFromTheMainMenuRebuildsWorldWorkersAndManagers()
	{
		StartNewGame();
		Run("click ResourcesButton", "wait 0.2", "click Dust Tree (Build Tool)", "point -1 0 1", "press left", "click Road (Build Tool)", "point 0 -1 1", "press left", "press right");
		Research("Quick Scouting", 100f);
		Run("click CloseButton");
		Research("Bulk Scouting I", 1.5f);
		// Steps at most 2000 frames until the worker has left home, so a worker in the middle of a
		// job gets saved.
		for (int i = 0; i < 2000 && WorkerManager.Instance.AllWorkers[0].State == WorkerState.AtHome; i++)
		{
			HeadlessHost.RunFrame(ScriptPlayer.Step);
		}
		Run("key Escape", "click SaveButton");
		// State is captured with the save menu open, before the slot is clicked, so it matches
		// what gets written.
		string map = Player.Map(), pool = Pool();
		int matter = global::Player.Instance.Matter;
		float stability = MonolithManager.Instance.StabilityTimeRemaining;
		Assert.Contains("Worker 0,0,0 FetchingCommodity", map);
		Run("click Slot 1", "click BackButton", "click MainMenuButton", "wait 2");
		Assert.False(TileManager.HasInstance);

		Load(1);
		Assert.Equal(map, Player.Map());
		Assert.Equal(pool, Pool());
		Assert.Equal(matter, global::Player.Instance.Matter);
		// Stability may lose up to half a second between the capture and the load.
		Assert.InRange(MonolithManager.Instance.StabilityTimeRemaining, stability - 0.5f, stability);
		Assert.Single(UnityEngine.Object.FindObjectsOfType<Capital>());
		// The loaded capital is the one the player refers to.
		Assert.Same(global::Player.Instance.Capital, UnityEngine.Object.FindObjectOfType<Capital>());
		Assert.Equal("Bulk Scouting I", TechManager.Instance.CurrentResearch.name);
		Assert.Equal(1.5f, TechManager.Instance.CurrentResearch.CurrentScienceInvested);
		Assert.Equal(1, TechManager.Instance.NumResearchedTechnologies);
		Assert.False(GameSession.Instance.IsNewGame);

		string screen = Run("wait 3", "show");
		// After loading the worker finishes its trip, so Matter rises and the worker is home
		// again.
		Assert.True(global::Player.Instance.Matter > matter);
		Assert.Equal(WorkerState.AtHome, WorkerManager.Instance.AllWorkers[0].State);
		Assert.Contains("ResourceDisplay/MatterText: " + global::Player.Instance.Matter + "\n", screen);
		Assert.True(global::Player.Instance.IsAbilityUnlocked(Ability.QuickScouting));
		AssertNoErrors();
	}

	[Fact]
	public void LoadingFromThePauseMenuRestoresTheSessionAndTutorialPoint()
	{
		// Starts with the tutorial on and closes two messages, which reaches step 2.
		Run("click NewGameButton", "wait 5", "click CloseTutorialButton", "wait 5", "click CloseTutorialButton", "wait 2");
		int step = TutorialManager.Instance.TutorialStepIndex;
		string hud = Run("show");
		Save(1);
		// A sandbox with the tutorial toggled off, so loading must restore both.
		Run("click BackButton", "click MainMenuButton", "wait 2", "click TutorialToggle", "click SandboxButton", "wait 2");
		Assert.True(GameSession.Instance.IsSandbox);

		Run("key Escape");
		Load(1);
		Assert.False(GameSession.Instance.IsSandbox);
		Assert.True(GameSession.Instance.IsShowingTutorial);
		Assert.Equal(2, step);
		Assert.Equal(step, TutorialManager.Instance.TutorialStepIndex);
		// Five seconds after loading, the HUD prints just as it did when saved.
		Assert.Equal(hud, Run("wait 5", "show"));
		Assert.Single(UnityEngine.Object.FindObjectsOfType<Capital>());
		AssertNoErrors();
	}

	[Fact]
	public void TheTestSaveLoadsTheGameItWroteHumanReadable()
	{
		StartNewGame();
		Build(null, "Road", "1 -1 0");
		SaveSystem.SaveTestFile();
		string map = Player.Map();
		// A round trip through the test file leaves the map unchanged.
		SaveSystem.LoadTestFile();
		Run("wait 3");
		Assert.Equal(map, Player.Map());
		AssertNoErrors();
	}

	[Fact]
	public void LoadMenuSummarisesSlotsWithoutLoadingAndKeepsEmptySlotsShut()
	{
		StartNewGame();
		Save(2);
		// A readable save of the same game reports the same tile count as the slot.
		SaveSystem.SaveGameToFile("Readable", true);
		SaveMetadata saved = SaveSystem.GetSaveMetadata("Slot2", false);
		SaveMetadata readable = SaveSystem.GetSaveMetadata("Readable", true);
		Run("click BackButton", "click MainMenuButton", "wait 2");

		string screen = Run("click LoadButton", "show");
		Assert.False(TileManager.HasInstance);
		Assert.Contains("Slot 1\nMenuCanvas/LoadMenu/Slots/Save Slot(Clone)/Main: EMPTY", screen);
		Assert.Contains("Slot 2\nMenuCanvas/LoadMenu/Slots/Save Slot(Clone)/Stat Names/", screen);
		// Date and time separated by the spaces that the summary uses.
		Assert.Contains("Main: " + saved.SaveTime.ToString("yy/MM/dd                 HH:mm"), screen);
		Assert.Contains("Stats/Tiles: " + saved.NumTiles + "\n", screen);
		Assert.InRange((DateTime.Now - saved.SaveTime).TotalMinutes, 0, 1);
		Assert.Equal(saved.NumTiles, readable.NumTiles);
		// The readable file is indented text.
		Assert.Contains("\n  ", File.ReadAllText(Path.Combine(DataPath, "Readable.sav")));

		// Clicking an empty slot starts no loading and the game stays unloaded.
		Run("click Slot 1", "wait 2");
		Assert.False(TileManager.HasInstance);
		Assert.DoesNotContain("Loading File", Output.ToString());
		AssertNoErrors();
	}
}
