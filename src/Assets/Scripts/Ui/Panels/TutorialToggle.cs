/*
 * Passes the toggle's new state on as the session's tutorial mode.
 */
using UnityEngine;

public class TutorialToggle : ToggleBehaviour
{
    protected override void OnValueChanged(bool value)
    {
        GameSession.Instance.SetTutorialMode(value);
    }
}
