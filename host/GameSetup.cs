/*
 * Registers the prefabs, sound banks, build info and both scenes with the headless host, creating
 * the prefabs first.
 */
using UnityEngine;

// Registers everything Unity's build would hold: the scenes, the prefabs and the Resources assets.
public static class GameSetup
{
	public static void Register()
	{
		Prefabs.Create();
		foreach (string name in HostData.SoundBanks)
		{
			// One bank per name, each with a one-second clip, except CustomFaketro at 120 seconds.
			HeadlessHost.RegisterAsset("Sounds/" + name, Bank(name, name == "CustomFaketro" ? 120f : 1f));
		}
		HeadlessHost.RegisterAsset("BuildInfo", Make.Asset<BuildInfo>("BuildInfo").Set(HostData.BuildInfo));
		HeadlessHost.RegisterScene(SceneLoader.MENU_SCENE, MenuSceneContent.Build);
		HeadlessHost.RegisterScene(SceneLoader.GAME_SCENE, GameSceneContent.Build);
	}

	public static SoundBank Bank(string name, float seconds)
	{
		SoundBank bank = Make.Asset<SoundBank>(name);
		bank.SetClips(new[] { Make.Clip(name, seconds) });
		return bank;
	}
}
