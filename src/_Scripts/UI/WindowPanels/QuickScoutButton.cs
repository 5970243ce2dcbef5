/*
 * Starts quick scouting on click and recomputes every frame whether that is allowed and whether to
 * show the locked label. The scene label from Awake is kept so it can be restored once the ability
 * is unlocked.
 */
using UnityEngine;

public class QuickScoutButton : ButtonBehaviour 
{
    private string _originalText = string.Empty;

    public override void Awake()
    {
        base.Awake();

        _originalText = _text.text;
    }

    private void Update()
    {
        // Disabled when the ability is locked, the scout pool is full, quick scouting is already
        // running, or an unpaused monolith special scout is in progress. A paused monolith scout
        // or a single-tile special scout does not block it.
        if (!SingletonBehaviour<Player>.Instance.IsAbilityUnlocked(Ability.QuickScouting) || SingletonBehaviour<ScoutManager>.Instance.IsPoolFull || SingletonBehaviour<ScoutManager>.Instance.IsQuickScouting || (SingletonBehaviour<ScoutManager>.Instance.IsSpecialScouting && !SingletonBehaviour<ScoutManager>.Instance.IsSpecialScoutingPaused && SingletonBehaviour<ScoutManager>.Instance.CurrentSpecialScoutingType == ScoutManager.SpecialScoutingType.Monolith))
        {
            _button.interactable = false;
        }
        else
        {
            _button.interactable = true;
        }

        // The label saved in Awake returns as soon as the ability is unlocked.
        if (SingletonBehaviour<Player>.Instance.IsAbilityUnlocked(Ability.QuickScouting))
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
        SingletonBehaviour<ScoutManager>.Instance.StartQuickScouting();
    }
}
