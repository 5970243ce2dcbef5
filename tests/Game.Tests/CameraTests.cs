/*
 * Drive a new game with host commands and the HeadlessHost pointer and mouse-button properties,
 * then read the game camera's position and the main camera's orthographic size. These reads check
 * panning, Home, zoom limits, that a popup or UI under the pointer blocks input to the world, and
 * that cheats are gated. DeveloperCheatTests runs as a development build and tries each cheat key
 * in turn.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Camera and input: pan, zoom, jump home, world vs UI pointing, developer cheats and the testing panel.
public class CameraTests : GameTest
{
	private static Vector3 CameraPosition { get { return GameCamera.Instance.transform.position; } }

	private static float CameraSize { get { return Camera.main.orthographicSize; } }

	[Fact]
	public void ArrowKeysAndMiddleDragPanAndHomeReturnsToTheCentre()
	{
		StartNewGame();
		// The arrow keys move the camera past 1 on both x and y; Home brings x,y back to within
		// 0.05 of the origin.
		Run("key RightArrow 0.5", "key UpArrow 0.5", "wait 3");
		Assert.True(CameraPosition.x > 1f && CameraPosition.y > 1f);
		Run("key Home", "wait 5");
		Assert.True(((Vector2)CameraPosition).magnitude < 0.05f);

		// Middle drag from the centre of the 1920x1080 screen: button 2 is KeyCode.Mouse0 + 2. Ten
		// 30-pixel moves to the left, 300 in all, pan the camera to positive x with y unchanged
		// and z still at -10.
		HeadlessHost.MousePosition = new Vector3(960f, 540f);
		Run("wait 0.05");
		HeadlessHost.SetMouseButton(2, true);
		for (int i = 0; i < 10; i++)
		{
			HeadlessHost.MousePosition -= new Vector3(30f, 0f);
			Run("wait 0.05");
		}
		HeadlessHost.SetMouseButton(2, false);
		Run("wait 3");
		Assert.True(CameraPosition.x > 1f && Mathf.Abs(CameraPosition.y) < 0.05f);
		Assert.Equal(-10f, CameraPosition.z);
		AssertNoErrors();
	}

	[Fact]
	public void PopupBlocksPanAndZoom()
	{
		StartNewGame();
		float size = CameraSize;
		// With the Overview popup open, neither the arrow key nor the wheel moves or zooms the
		// camera.
		Run("click Overview", "key LeftArrow 0.5", "scroll 2", "wait 2");
		Assert.Equal(0f, CameraPosition.x);
		Assert.Equal(size, CameraSize);
	}

	/// <summary>
	/// Size starts at 5: one notch in gives 4, while 100 and -100 notches stop at 1 and 8. Sizes
	/// are compared to two decimals.
	/// </summary>
	[Theory]
	[InlineData(1f, 4f)]
	[InlineData(100f, 1f)]
	[InlineData(-100f, 8f)]
	public void WheelZoomsWithinItsRange(float wheel, float size)
	{
		StartNewGame();
		Assert.Equal(5f, CameraSize);
		Run("scroll " + wheel, "wait 5");
		Assert.Equal(size, CameraSize, 2);
	}

	[Fact]
	public void ClicksOverTheUiDoNotActOnTheWorld()
	{
		StartNewGame();
		// Presses made while the pointer is over MatterText neither select nor build; after two
		// right presses, a press on 0,0,0 selects the Collegium.
		Run("point 0 0 0", "hover MatterText", "press left");
		Assert.Null(UIManager.Instance.SelectedObject);
		Run("click ResourcesButton", "wait 0.2", "click Dust Tree (Build Tool)", "point -1 0 1", "hover MatterText", "press left");
		Assert.False(TileManager.Instance.GetTileAtPosition(new HexCoordinate(-1, 0, 1)).HasBuilding);
		Run("press right", "press right", "point 0 0 0", "press left");
		Assert.Equal("Collegium", UIManager.Instance.SelectedObject.DisplayName);
		AssertNoErrors();
	}

	[Fact]
	public void ShiftZUnlocksNoCheatsOutsideADebugRun()
	{
		StartNewGame();
		// Outside a development build, Shift+Z unlocks nothing, so G adds no matter.
		Run("key LeftShift+Z", "key G");
		Assert.False(global::Player.Instance.IsAbilityUnlocked(Ability.DeveloperCheats));
		Assert.Equal(100, global::Player.Instance.Matter);
	}

	[Fact]
	public void TestingPanelFieldsSetTheBackgroundZoomAndParallax()
	{
		StartNewGame();
		BackgroundLayer background = GameCamera.Instance.GetComponentInChildren<BackgroundLayer>();
		Run("type ZoomInput 3.5", "type ParallaxInput 0.25", "wait 0.1");
		Assert.Equal(3.5f, background.ZoomModifier);
		Assert.Equal(0.25f, background.ParallaxModifier);
		AssertNoErrors();
	}
}

// The developer cheats of a development build (the host started with --development).
public class DeveloperCheatTests : GameTest
{
	public DeveloperCheatTests() : base(developmentBuild: true)
	{
	}

	[Fact]
	public void DeveloperCheatsDoWhatPlayerInputSays()
	{
		StartNewGame();
		Run("key LeftShift+Z");
		Assert.True(global::Player.Instance.IsAbilityUnlocked(Ability.DeveloperCheats));
		Run("key G");
		Assert.Equal(200, global::Player.Instance.Matter);
		Assert.Contains("analytics: DeveloperCheatsUsed", Output.ToString());

		int zardims = BuildingManager.Instance.GetBuildings<Monolith>().Length;
		Assert.Contains("Zardim Found", Run("key M", "show"));
		Assert.Equal(zardims + 1, BuildingManager.Instance.GetBuildings<Monolith>().Length);

		int islands = ScoutManager.Instance.NumIslandsInPool;
		Run("key I");
		Assert.Equal(islands + 1, ScoutManager.Instance.NumIslandsInPool);

		Run("click SocietyButton", "wait 0.2", "click House (Build Tool)", "point 1 -1 0", "press left",
			"click Alchemist (Build Tool)", "point 0 -1 1", "press left", "press right", "press right");
		CommodityConsumer house = BuildingManager.Instance.GetBuildings<House>()[0].GetComponent<CommodityConsumer>();
		CommodityConsumer alchemist = BuildingManager.Instance.GetBuildings<Alchemist>()[0].GetComponent<CommodityConsumer>();
		// F fills only the house's consumer; C then fills the alchemist's.
		Run("key F");
		Assert.True(house.AmountRemaining > 0f && alchemist.AmountRemaining == 0f);
		Run("key C");
		Assert.True(alchemist.AmountRemaining > 0f);

		Technology first = TechTree.Instance.GetTechnology(0);
		TechManager.Instance.StartResearch(first);
		// S completes the research that was just started; A researches every technology.
		Run("key S");
		Assert.True(first.IsResearched);
		Run("key A");
		Assert.All(Enumerable.Range(0, TechTree.Instance.NumTechnologies), i => Assert.True(TechTree.Instance.GetTechnology(i).IsResearched));

		Run("key Q");
		Assert.True(new[] { Ability.QuickScouting, Ability.SingleTileScouting, Ability.MonolithScouting }.All(global::Player.Instance.IsAbilityUnlocked));

		// Counts the SoundInstances playing the MusicDaytime clip; N stops that music.
		System.Func<int> playingMusic = () => Object.FindObjectsOfType<SoundInstance>().Count(s => s.IsPlaying && s.GetComponent<AudioSource>().clip.name == "MusicDaytime");
		Assert.Equal(1, playingMusic());
		Run("key N");
		Assert.Equal(0, playingMusic());

		int step = TutorialManager.Instance.TutorialStepIndex;
		Run("key Y");
		Assert.Equal(step + 1, TutorialManager.Instance.TutorialStepIndex);
		AssertNoErrors();
	}
}
