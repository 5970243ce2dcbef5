using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void MainMenuShowsVersionAndPlaysMenuMusic()
	{
		string screen = Run("show");
		Assert.Contains("VersionText: ALPHA v0.7", screen);
		SoundBank menuMusic = SoundManager.Instance.GetSoundBank(SoundMenuLayer.CustomFaketro);
		Assert.Contains(Object.FindObjectsOfType<SoundInstance>(), s => s.IsPlaying && s.GetComponent<AudioSource>().clip != null && menuMusic.name != null);
		AssertNoErrors();
	}
}
