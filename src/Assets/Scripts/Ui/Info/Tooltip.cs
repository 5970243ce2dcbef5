/*
 * Holds editable hover text for a UI element and, on pointer enter and exit, asks the shared
 * tooltip display to show or clear it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Tooltip : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public string Text { get { return _text; } set { _text = value; } }

    [SerializeField]
    [TextArea]
    private string _text;

    public void OnPointerEnter(PointerEventData eventData)
    {
        UIManager.Instance.TooltipDisplay.SetTooltip(this);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        UIManager.Instance.TooltipDisplay.ClearTooltip();
    }
}
