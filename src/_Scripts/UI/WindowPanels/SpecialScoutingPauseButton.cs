/*
 * Pauses or resumes the current special scouting mission on click and shows the matching icon.
 * Update remembers last frame's pause state and swaps the sprite only when that state changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpecialScoutingPauseButton : ButtonBehaviour 
{
    [SerializeField]
    private Sprite _playSprite = null;
    [SerializeField]
    private Sprite _pauseSprite = null;

    [SerializeField]
    private Image _myImage = null;

    /// <summary>
    /// Starts false, so when scouting begins unpaused the image keeps the sprite it was given in
    /// the scene until the first pause.
    /// </summary>
    private bool _wasPausedLastFrame = false;

    private void Update()
	{
	    if (_wasPausedLastFrame != SingletonBehaviour<ScoutManager>.Instance.IsSpecialScoutingPaused)
	    {
	        // While paused the button offers play; otherwise it offers pause.
	        if (SingletonBehaviour<ScoutManager>.Instance.IsSpecialScoutingPaused)
	        {
	            _myImage.sprite = _playSprite;
	        }
	        else
	        {
	            _myImage.sprite = _pauseSprite;
	        }
	    }

	    _wasPausedLastFrame = SingletonBehaviour<ScoutManager>.Instance.IsSpecialScoutingPaused;
	}

    protected override void OnClick()
    {
        // The click follows the ScoutManager's current pause state, so the same button both pauses
        // and resumes.
        if (SingletonBehaviour<ScoutManager>.Instance.IsSpecialScoutingPaused)
        {
            SingletonBehaviour<ScoutManager>.Instance.UnPauseSpecialScouting();
        }
        else
        {
            SingletonBehaviour<ScoutManager>.Instance.PauseSpecialScouting();
        }
    }
}
