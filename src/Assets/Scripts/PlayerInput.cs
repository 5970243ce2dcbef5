/*
 * Polls the keyboard each frame for player and developer shortcuts. Cheats depend on the Player's
 * DeveloperCheats ability, which Awake grants in the editor and Shift+Z grants in debug builds.
 * Once that ability is unlocked, Update calls DeveloperCheats every frame. There, single keys act
 * on the game's singletons, and most of them report their use through GameSession.
 */
using UnityEngine;

public class PlayerInput : MonoBehaviour
{

	void Awake()
    {
        if (Runtime.IsEditor)
            SingletonBehaviour<Player>.Instance.UnlockAbility(Ability.DeveloperCheats);
    }

    /// <summary>
    /// Each key is tested on its own, so several cheats can fire in the same frame. M, I, G, F, C,
    /// S, A and Q call NotifyDeveloperCheatsUsed, while N and Y do not.
    /// </summary>
    void DeveloperCheats()
    {
        if (Keyboard.GetKeyDown(KeyCode.M))
        {
            SingletonBehaviour<MonolithManager>.Instance.DiscoverNewMonolith();
            AutoSingletonBehaviour<GameSession>.Instance.NotifyDeveloperCheatsUsed();
        }
        if (Keyboard.GetKeyDown(KeyCode.N))
        {
            SingletonBehaviour<MusicManager>.Instance.SkipToNextSegment();
        }
        if (Keyboard.GetKeyDown(KeyCode.O))
        {
        }
        if (Keyboard.GetKeyDown(KeyCode.I))
        {
            SingletonBehaviour<ScoutManager>.Instance.CompleteCurrentScoutingMission();
            AutoSingletonBehaviour<GameSession>.Instance.NotifyDeveloperCheatsUsed();
        }
        if (Keyboard.GetKeyDown(KeyCode.G))
        {
            SingletonBehaviour<Player>.Instance.GainMatter(1000);
            AutoSingletonBehaviour<GameSession>.Instance.NotifyDeveloperCheatsUsed();
        }
        if (Keyboard.GetKeyDown(KeyCode.F))
        {
            // F feeds only houses, calling RecieveCommodity on each House's CommodityConsumer,
            // whereas C below feeds every building that has a CommodityConsumer.
            House[] houses = SingletonBehaviour<BuildingManager>.Instance.GetBuildings<House>();
            for (int i = 0; i < houses.Length; i++)
                houses[i].GetComponent<CommodityConsumer>().RecieveCommodity();
            AutoSingletonBehaviour<GameSession>.Instance.NotifyDeveloperCheatsUsed();
        }
        if (Keyboard.GetKeyDown(KeyCode.C))
        {
            CommodityConsumer[] consumers = SingletonBehaviour<BuildingManager>.Instance.GetBuildingComponents<CommodityConsumer>();
            for (int i = 0; i < consumers.Length; i++)
                consumers[i].RecieveCommodity();
            AutoSingletonBehaviour<GameSession>.Instance.NotifyDeveloperCheatsUsed();
        }
        // S fires only while Left Shift is up, so pressing Shift with S grants no science.
        if (!Keyboard.GetKey(KeyCode.LeftShift) && Keyboard.GetKeyDown(KeyCode.S))
        {
            SingletonBehaviour<TechManager>.Instance.GainScience(1000);
            AutoSingletonBehaviour<GameSession>.Instance.NotifyDeveloperCheatsUsed();
        }
        if (Keyboard.GetKeyDown(KeyCode.A))
        {
            // Walks the tree by index from 0 to NumTechnologies - 1 and completes each technology.
            for (int i = 0; i < SingletonBehaviour<TechTree>.Instance.NumTechnologies; i++)
                SingletonBehaviour<TechTree>.Instance.GetTechnology(i).CompleteResearch();
            AutoSingletonBehaviour<GameSession>.Instance.NotifyDeveloperCheatsUsed();
        }
        if (Keyboard.GetKeyDown(KeyCode.Q))
        {
            SingletonBehaviour<Player>.Instance.UnlockAbility(Ability.QuickScouting);
            SingletonBehaviour<Player>.Instance.UnlockAbility(Ability.SingleTileScouting);
            SingletonBehaviour<Player>.Instance.UnlockAbility(Ability.MonolithScouting);
            AutoSingletonBehaviour<GameSession>.Instance.NotifyDeveloperCheatsUsed();
        }
        // Uses GetKeyUp, so the tutorial advances when the key is released rather than when it is
        // pressed.
        if (Keyboard.GetKeyUp(KeyCode.Y))
        {
            SingletonBehaviour<TutorialManager>.Instance.DebugAdvanceTutorial();
        }
    }

	void Update()
	{
        // Only in debug builds: holding Left Shift and pressing Z unlocks the cheat ability
        // checked at the end of Update.
        if (Runtime.IsDebug && Keyboard.GetKey(KeyCode.LeftShift) && Keyboard.GetKeyDown(KeyCode.Z))
        {
            SingletonBehaviour<Player>.Instance.UnlockAbility(Ability.DeveloperCheats);
        }

        if (Keyboard.GetKeyDown(KeyCode.Home))
            SingletonBehaviour<GameCamera>.Instance.GoTo(Vector2.zero);

        if (SingletonBehaviour<Player>.Instance.IsAbilityUnlocked(Ability.DeveloperCheats))
        {
            DeveloperCheats();
        }
    }
}
