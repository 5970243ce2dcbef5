/*
 * Shows one tooltip at a time. SetTooltip records the hovered Tooltip and starts a coroutine that
 * waits a quarter second of real time, then activates the container and anchors it beside the
 * element. Update copies the current text every frame, so changes to Tooltip.Text appear while the
 * tooltip is shown. It also clears the display when the source is disabled or on any left click.
 * ClearTooltip stops any pending coroutine, so leaving an element quickly never shows a late
 * tooltip.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TooltipDisplay : MonoBehaviour
{
    [SerializeField] private GameObject _containerObject;

    private Text _text;
    private RectTransform _rectTransform;
    private RectTransform _containerRectTrasform;
    private Tooltip _currentTooltip;

    private void Awake()
    {
        _text = GetComponentInChildren<Text>(true);
        _rectTransform = transform as RectTransform;
        _containerRectTrasform = _containerObject.GetComponent<RectTransform>();
    }

    private void Start()
    {
        // Starts hidden. Only ShowTooltipRoutine turns the container on, and ClearTooltip turns it
        // off again.
        _containerObject.SetActive(false);
    }

    private void Update()
    {
        if (_currentTooltip != null)
        {
            _text.text = _currentTooltip.Text;
        }

        // Slightly hacky way of listening for tooltip to disappear
        if (_currentTooltip != null && !_currentTooltip.isActiveAndEnabled) // Hover leave bugs out sometimes so we check for active and enabled
        {
            ClearTooltip();
        }

        if (Mouse.GetButtonDown(Mouse.Button.Left)) // Any left mouse click clears the tooltip;
        {
            ClearTooltip();
        }
    }

    public void SetTooltip(Tooltip tooltip)
    {
        // Empty text counts as no tooltip, so hovering such an element also hides whatever was
        // showing.
        if (string.IsNullOrEmpty(tooltip.Text))
        {
            ClearTooltip();
            return;
        }

        _currentTooltip = tooltip;
        // Stopping first cancels a delay still running from an earlier hover, so only the newest
        // element's routine can show the container.
        StopAllCoroutines();
        StartCoroutine(ShowTooltipRoutine(tooltip));
    }

    public void ClearTooltip()
    {
        _currentTooltip = null;
        StopAllCoroutines();
        _text.text = string.Empty;
        _containerObject.SetActive(false);
    }

    /// <summary>
    /// Starts after a delay.
    /// </summary>
    private IEnumerator ShowTooltipRoutine(Tooltip tooltip)
    {
        // A realtime wait, so the delay still runs out when Time.timeScale is zero.
        yield return new WaitForSecondsRealtime(0.25f);

        // Show tooltip
        _containerObject.SetActive(true);

        // set tooltip position and pivot based on where tooltipped element is located
        // dumb way of doing this with pivots
        var tooltipRectTransform = tooltip.transform as RectTransform;
        if (tooltipRectTransform != null)
        {
            var corners = new Vector3[4];
            tooltipRectTransform.GetWorldCorners(corners);
            // Compares the element's position with half the screen size and picks the corner and
            // pivot that make the box grow toward the screen centre. For example, in the
            // upper-left quadrant it anchors at the bottom-left corner (corners[0]) with pivot
            // (0,1), so the box hangs down and to the right.
            if (tooltipRectTransform.transform.position.x < Screen.width * 0.5f)
            {
                if (tooltipRectTransform.transform.position.y > Screen.height * 0.5f)
                {
                    _rectTransform.position = corners[0];
                    _containerRectTrasform.pivot = new Vector2(0, 1);
                }
                else
                {
                    _rectTransform.position = corners[1];
                    _containerRectTrasform.pivot = new Vector2(0, 0);
                }
            }
            else
            {
                if (tooltipRectTransform.transform.position.y > Screen.height * 0.5f)
                {
                    _rectTransform.position = corners[3];
                    _containerRectTrasform.pivot = new Vector2(1, 1);
                }
                else
                {
                    _rectTransform.position = corners[2];
                    _containerRectTrasform.pivot = new Vector2(1, 0);
                }
            }

            // Puts the container back on this object's point, so the pivot chosen above decides
            // which way the box extends.
            _containerRectTrasform.localPosition = Vector3.zero;
        }
        else
        {
            // Elements without a RectTransform are placed at their world position projected to the
            // screen by the game camera.
            _rectTransform.position = GameCamera.Instance.WorldToScreenPoint(tooltip.transform.position);
        }
    }
}
