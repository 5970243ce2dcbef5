/*
 * Sets the game to the serialized speed on click and shows itself as selected only while the
 * GameSession runs at that speed. Update calls OnSelected and OnDeselected only on changes of
 * state, so each button in a group follows the current speed whatever set it.
 */
using UnityEngine;

public class SetGameSpeedButton : SelectableButtonBehaviour
{
    [SerializeField]
    private GameSpeed _gameSpeed;

    protected override void OnClick()
    {
        AutoSingletonBehaviour<GameSession>.Instance.SetGameSpeed(_gameSpeed);
    }

    private void Update()
    {
        // The _isSelected guards make each handler run once per change rather than every frame.
        if (!_isSelected && AutoSingletonBehaviour<GameSession>.Instance.GameSpeed == _gameSpeed)
        {
            OnSelected();
        }

        if (_isSelected && AutoSingletonBehaviour<GameSession>.Instance.GameSpeed != _gameSpeed)
        {
            OnDeselected();
        }
    }
}
