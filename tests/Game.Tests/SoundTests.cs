/*
 * Checks the sound system in a running game: volume sliders scaling instances that are already
 * playing, and saved settings applying at the next start. It also covers the menu music fade,
 * ambience looping, music played with silences between pieces, music chosen by stability, cues for
 * game actions, and the instance pool. Playing looks up a current instance by clip name. Heard
 * runs script lines in small steps and samples playing clips after each one, so short cues are
 * caught. The volume tests capture instances first and read their multipliers after sliders move.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Volume settings, music and sound cues. Each bank's clip carries the bank's name.
public class SoundTests : GameTest
{
	private static SoundInstance Playing(string bank)
	{
		// Returns null when nothing with that clip is playing; tests use the null to assert that a
		// piece is silent.
		return Object.FindObjectsOfType<SoundInstance>().FirstOrDefault(s => s.IsPlaying && s.AudioSource.clip.name == bank);
	}

	// The banks heard while the lines run, listening every frame.
	private HashSet<string> Heard(params string[] lines)
	{
		HashSet<string> heard = new HashSet<string>();
		foreach (string line in lines)
		{
			bool wait = line.StartsWith("wait ");
			// Other lines run once. A "wait N" line becomes N / ScriptPlayer.Step runs of "wait
			// 0.05", truncated to a whole count; with a Step of 0.05, "wait 12" gives 240 runs.
			for (int i = wait ? (int)(float.Parse(line.Substring(5)) / ScriptPlayer.Step) : 1; i > 0; i--)
			{
				Run(wait ? "wait 0.05" : line);
				heard.UnionWith(Object.FindObjectsOfType<SoundInstance>().Where(s => s.IsPlaying).Select(s => s.AudioSource.clip.name));
			}
		}
		return heard;
	}

	[Fact]
	public void VolumeSlidersSetTagVolumesOnEveryPlayingSound()
	{
		StartNewGame();
		Run("key Escape", "click OptionsButton");
		// Captured before the sliders move, so the asserts show the change reaching instances that
		// were already playing.
		SoundInstance click = Playing("ButtonPress"), music = Playing("MusicDaytime"), ambience = Playing("Ambience");
		Run("slide SoundsSlider 0.2", "slide MusicSlider 0.4");
		Assert.Equal(0.2f, click.VolumeMultiplier);
		Assert.Equal(0.4f, music.VolumeMultiplier);
		Run("slide MasterSlider 0.5");
		// Master multiplies each tag: sounds 0.5 × 0.2 = 0.1, music 0.5 × 0.4 = 0.2, and ambience
		// 0.2 too, so ambience follows the music slider.
		Assert.Equal(new[] { 0.1f, 0.2f, 0.2f }, new[] { click.VolumeMultiplier, music.VolumeMultiplier, ambience.VolumeMultiplier });
		// The settings themselves keep the raw slider values, unscaled by master.
		Assert.Equal(new[] { 0.5f, 0.4f, 0.2f }, new[] { GameSettings.Instance.VolumeMaster, GameSettings.Instance.VolumeMusic, GameSettings.Instance.VolumeSounds });
		AssertNoErrors();
	}

	[Fact]
	public void SavedSettingsAreAppliedToMenuMusicAtTheNextStart()
	{
		Run("click OptionsButton", "slide MusicSlider 0.3", "click SaveSettingsButton", "slide MasterSlider 0.5");
		// Master 0.5 was changed after saving, so the menu music plays at 0.5 × 0.3 = 0.15.
		Assert.Equal(0.15f, Playing("CustomFaketro").VolumeMultiplier, 3);

		HeadlessHost.Reset();
		HeadlessHost.PersistentDataPath = DataPath;
		// A reset host with the same data path acts as a fresh start that can still find the saved
		// settings.
		new ScriptPlayer(Output).Start();
		Assert.Equal(0.3f, Playing("CustomFaketro").VolumeMultiplier, 3);
		Run("click OptionsButton");
		Assert.Equal(0.3f, Player.Find("MusicSlider").GetComponent<Slider>().value, 3);
		// The unsaved master change is lost, so master is back at 1.
		Assert.Equal(1f, Player.Find("MasterSlider").GetComponent<Slider>().value);
		AssertNoErrors();
	}

	[Fact]
	public void MenuMusicFadesOutWhenAGameStarts()
	{
		SoundInstance music = Playing("CustomFaketro");
		Run("click TutorialToggle", "click NewGameButton", "wait 0.1");
		// Mid-fade 0.1 s after the game starts.
		Assert.InRange(music.VolumeMultiplier, 0.1f, 0.9f);
		Run("wait 0.2");
		// By 0.3 s the menu music's instance is back in the pool.
		Assert.True(music.IsPooled);
		Run("wait 1");
		Assert.Null(Playing("CustomFaketro"));
		Assert.NotNull(Playing("MusicDaytime"));
		AssertNoErrors();
	}

	[Fact]
	public void AmbienceLoopsAndMusicPlaysInJauntsWithSilences()
	{
		StartNewGame();
		// The end fade counts in heard seconds at any pitch: at pitch 2, 0.05 s before the end it has all but reached silence
		Playing("Ambience").SetPitch(2f);
		Run("wait 0.05");
		Playing("Ambience").SetTime(59.9f, false);
		Assert.InRange(Playing("Ambience").GetCurrentVolume(), 0f, 0.01f);
		Playing("Ambience").SetTime(59.99f, false);
		Playing("MusicDaytime").SetTime(89.99f, false);
		Run("wait 0.2");
		// The ambience has wrapped round to its start, so it loops.
		Assert.InRange(Playing("Ambience").AudioSource.time, 0f, 0.2f);
		// The beginning fade rises from silence although the ambience also has an end fade
		Assert.InRange(Playing("Ambience").GetCurrentVolume(), 0f, 0.01f);
		// The music set near its end stopped and did not restart at once.
		Assert.Null(Playing("MusicDaytime"));
		Run("click FastestSpeedButton", "wait 14");
		Assert.Null(Playing("MusicDaytime"));
		Run("wait 2");
		// The silence after a piece lasts more than 14 s but less than 16 s of fastest-speed time.
		Assert.NotNull(Playing("MusicDaytime"));
		AssertNoErrors();
	}

	[Fact]
	public void CrumblingAndWindsweptMusicFollowStability()
	{
		StartNewGame();
		MonolithManager.Instance.Set("_stabilityTimeRemaining", 100f);
		Run("wait 1.5");
		Assert.Null(Playing("MusicDaytime"));
		Assert.NotNull(Playing("MusicCrumbling"));
		// Leaving the crumbling ends its music; after the silence, stability under 25 % plays windswept music
		MonolithManager.Instance.Set("_stabilityTimeRemaining", 240f);
		Run("wait 0.2");
		Assert.Null(Playing("MusicCrumbling"));
		Run("click FastestSpeedButton", "wait 14");
		Assert.Null(Playing("MusicWindswept"));
		Run("wait 2");
		Assert.NotNull(Playing("MusicWindswept"));
		AssertNoErrors();
	}

	[Fact]
	public void GameActionsPlayTheirCuesAndReturnThemToThePool()
	{
		StartNewGame();
		HashSet<string> heard = Heard("click ResourcesButton", "wait 0.1", "click Dust Tree (Build Tool)", "point -1 0 1", "press left",
			"click Road (Build Tool)", "point -1 1 0", "press left", "click SocietyButton", "wait 0.1", "click Alchemist (Build Tool)", "point 0 1 -1",
			"press left", "click House (Build Tool)", "point 1 -1 0", "press left", "press right", "click FastestSpeedButton", "wait 12", "click TechTreeButton");
		Technology tech = Object.FindObjectsOfType<Technology>().First(t => t.IsUnlocked() && !t.IsResearched);
		TechManager.Instance.StartResearch(tech);
		TechManager.Instance.GainScience(tech.ScienceCost);
		MonolithManager.Instance.ConnectMonolith(Object.FindObjectOfType<Monolith>());
		heard.UnionWith(Heard("wait 0.1"));
		// Assert.Subset passes when every listed cue name is among those heard.
		Assert.Subset(heard, new HashSet<string> { "ButtonPress", "BuildButtonPress", "Build", "DeniedPurchase", "ProductionComplete", "Pickup",
			"Delivery", "PopupOpen", "ResearchComplete", "Notification", "SockMonolith" });

		Run("wait 2");
		Assert.Equal(new[] { "Ambience", "MusicDaytime" }, Object.FindObjectsOfType<SoundInstance>().Where(s => s.IsPlaying).Select(s => s.AudioSource.clip.name).OrderBy(n => n));
		// All 20 instances, inactive ones included, remain children of the sound manager once the
		// cues end.
		Assert.Equal(20, SoundManager.Instance.GetComponentsInChildren<SoundInstance>(true).Length);
		MonolithManager.Instance.Set("_stabilityTimeRemaining", 0.1f);
		// Running stability down to zero plays the disaster cue within half a second.
		Assert.Contains("Disaster", Heard("wait 0.5"));
		AssertNoErrors();
	}

	[Fact]
	public void AGameStartedAfterTheMenuMusicEndedPlaysAmbienceAndMusicOnTheirOwnInstances()
	{
		// Waiting 121 s at the menu lets the menu music end before the game starts.
		Run("wait 121", "click TutorialToggle", "click NewGameButton", "wait 2");
		SoundInstance[] playing = Object.FindObjectsOfType<SoundInstance>().Where(s => s.IsPlaying).ToArray();
		Assert.Equal(new[] { "Ambience", "MusicDaytime" }, playing.Select(s => s.AudioSource.clip.name).OrderBy(n => n));
		Stack<SoundInstance> pool = (Stack<SoundInstance>)typeof(SoundManager).GetField("_inactiveInstances", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(SoundManager.Instance);
		// No instance may be in the inactive stack twice.
		Assert.Equal(pool.Count, pool.Distinct().Count());
		AssertNoErrors();
	}
}
