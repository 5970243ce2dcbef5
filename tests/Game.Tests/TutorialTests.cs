using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class TutorialTests : GameTest
{
	private readonly ITestOutputHelper _log;
	public TutorialTests(ITestOutputHelper log) { _log = log; }

	[Theory]
	[InlineData(1)][InlineData(2)][InlineData(3)][InlineData(4)][InlineData(5)][InlineData(6)]
	public void Debug(int n)
	{
		StartNewGame(true);
		typeof(TutorialManager).GetField("_tutorialStepIndex", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(TutorialManager.Instance, 17);
		Run("wait 3", "key Space", "wait 1");
		_log.WriteLine(n + " " + Player.Show().Contains("A Zardim is connected") + string.Join(",", BuildingManager.Instance.GetBuildings<Monolith>().Select(m => m.IsConnected + " " + m.Tile.NumConnectedRegions + " " + global::Player.Instance.Capital.Tile.NumConnectedRegions)));
		SaveSystem.SaveGameToFile("Slot1", false);
		SceneLoader.Instance.LoadSceneFromSaveFile("Slot1", false);
		Run("wait 10");
		_log.WriteLine(n + " " + Player.Show().Contains("A Zardim is connected") + string.Join(",", BuildingManager.Instance.GetBuildings<Monolith>().Select(m => m.IsConnected + " " + m.Tile.NumConnectedRegions + " " + global::Player.Instance.Capital.Tile.NumConnectedRegions)));
	}
}
