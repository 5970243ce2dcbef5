/*
 * Starts a single-tile special scout mission on click and recomputes each frame whether that is
 * allowed and whether to show the locked label. The scene label saved in Awake is restored once
 * the ability is unlocked.
 */
using UnityEngine;

public class SingleTileScoutButton : ButtonBehaviour 
{
    private string _originalText = string.Empty;

    public override void Awake()
    {
        base.Awake();

        _originalText = _text.text;
    }

    private void Update()
    {
        // Disabled when the ability is locked, the scout pool is full, or any special or quick
        // scouting is already running.
        if (!SingletonBehaviour<Player>.Instance.IsAbilityUnlocked(Ability.SingleTileScouting) || SingletonBehaviour<ScoutManager>.Instance.IsPoolFull || SingletonBehaviour<ScoutManager>.Instance.IsSpecialScouting || SingletonBehaviour<ScoutManager>.Instance.IsQuickScouting)
        {
            _button.interactable = false;
        }
        else
        {
            _button.interactable = true;
        }

        // Without the ability, "(LOCKED)" replaces the saved label.
        if (SingletonBehaviour<Player>.Instance.IsAbilityUnlocked(Ability.SingleTileScouting))
        {
            _text.text = _originalText;
        }
        else
        {
            _text.text = "(LOCKED)";
        }
    }

    protected override void OnClick()
    {
        SingletonBehaviour<ScoutManager>.Instance.StartSpecialScoutMission(ScoutManager.SpecialScoutingType.SingleTile);
    }
}
