/*
 * Toggles the island display on click and mirrors its visibility in the button's selected state.
 * The building category of the toolbar is hidden first whichever way the toggle goes, and Update
 * syncs selection every frame, so it also follows the display when it is opened or closed
 * elsewhere.
 */
using UnityEngine;

public class IslandDisplayButton : PulsingSelectableButtonBehaviour
{
    protected override void OnClick()
    {
        // The base click handling runs before the toggle.
        base.OnClick();

        SingletonBehaviour<UIManager>.Instance.Toolbar.HideBuildingCategory();

        if (SingletonBehaviour<UIManager>.Instance.IslandDisplay.IsShowing)
        {
            SingletonBehaviour<UIManager>.Instance.IslandDisplay.Hide();
        }
        else
        {
            SingletonBehaviour<UIManager>.Instance.IslandDisplay.Show();
        }
    }

    private void Update()
    {
        // Syncing each frame keeps the selected look correct even when the display is closed by
        // something other than this button.
        SetSelected(SingletonBehaviour<UIManager>.Instance.IslandDisplay.IsShowing);
    }
}
