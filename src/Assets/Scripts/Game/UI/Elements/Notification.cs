/*
 * Shows one pooled notification banner. Setup fills the text and tooltip, stores either a camera
 * pin position or a callback, and picks a display time from the priority; Show then fades the
 * banner in and starts a timer that ends in Hide. Hide fades the banner out, then reports to the
 * UIManager's NotificationDisplay through OnNotificationCleared so it leaves the pool. Every
 * frame, Update eases the local Y toward a target that the display sets, so banners slide into
 * their slots. OnClick moves the camera or runs the callback, and a right click clears the tooltip
 * and hides the banner early.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Notification : ButtonBehaviour, IPointerClickHandler
{
    #region Variables

    [SerializeField] private float _fadeDuration = 0.5f;
    [SerializeField] private float _moveSpeed = 3.0f;
    /// <summary>
    /// Indexed by the integer value of NotificationPriority, so there must be an entry for every
    /// priority or Setup throws.
    /// </summary>
    [SerializeField, EnumIndexed(typeof(NotificationPriority))] private float[] _durations;

    /// <summary>
    /// Set only by the position overload of Setup; when non-null, OnClick sends the GameCamera
    /// there.
    /// </summary>
    private Vector3? _pinPosition;
    private Action _action;

    private CanvasGroup _canvasGroup;
    private RectTransform _rectTransform;
    /// <summary>
    /// Written every frame by NotificationDisplay.SetTargetYPosition and approached gradually in
    /// Update.
    /// </summary>
    private float _targetY;
    private bool _isShowing;
    /// <summary>
    /// Stays false until the first Update after Setup, so OnEnable snaps the banner to its start
    /// position only before it has moved.
    /// </summary>
    private bool _hasActivated;
    private float _duration;

    #endregion

    #region Properties

    public bool IsShowing {
        get { return _isShowing; }
    }

    #endregion

    #region Unity Functions

    public override void Awake()
    {
        base.Awake ();
        _canvasGroup = GetComponent<CanvasGroup> ();
        _rectTransform = transform as RectTransform;
    }

    /// <summary>
    /// Calling OnEnable directly reapplies the start position and zero margins on every Setup, not
    /// only when Unity enables the object; the action is cleared so a click only moves the camera.
    /// </summary>
    public void Setup(string message, string tooltip, NotificationPriority priority, Vector3? position)
    {
        _text.text = message;
        _tooltip.Text = tooltip;
        _pinPosition = position;
        _action = null;

        _duration = _durations [(int)priority];

        _hasActivated = false;
        OnEnable ();
        Show ();
    }

    /// <summary>
    /// Mirror of the position overload: the pin is cleared, so a click only invokes the callback.
    /// </summary>
    public void Setup(string message, string tooltip, NotificationPriority priority, Action action)
    {
        _text.text = message;
        _tooltip.Text = tooltip;
        _pinPosition = null;
        _action = action;

        _duration = _durations [(int)priority];

        _hasActivated = false;
        OnEnable ();
        Show ();
    }

    protected override void OnClick()
    {
        // Both checks run, but each Setup overload sets only one of the two, so a click does one
        // thing.
        if (_pinPosition != null) {
            SingletonBehaviour<GameCamera>.Instance.GoTo (_pinPosition.Value);
        }

        if (_action != null) {
            _action ();
        }
    }

    void OnEnable()
    {
        if (!_hasActivated) {    //I dont know why this is needed but the notifications move down on the second activate so we need a check
            // Starts the banner below the whole display; with a display height of 300 it starts at
            // local y -350 and slides up to its target.
            _rectTransform.SetLocalY (-SingletonBehaviour<UIManager>.Instance.NotificationDisplay.Height - 50.0f);
        }

        _rectTransform.SetLeftMargin (0.0f);
        _rectTransform.SetRightMargin (0.0f);
    }

    void Update()
    {
        // Unscaled time keeps the slide running while game time is paused; with dt 0.016 and speed
        // 3 it covers about 5% of the remaining gap per frame.
        _rectTransform.SetLocalY (Mathf.Lerp (transform.localPosition.y, _targetY, Time.unscaledDeltaTime * _moveSpeed));
        // From now on OnEnable no longer resets the Y position.
        _hasActivated = true;
    }

    #endregion

    #region Public Methods

    public void SetTargetYPosition(float position)
    {
        _targetY = position;
    }

    public void Hide()
    {
        // The guard makes repeat calls no-ops, so the timer and a right click can't both start a
        // fade or report the banner twice.
        if (_isShowing) {
            _isShowing = false;
            // Stops the fade-in and the timer, so the timer can't call Hide again and the two
            // fades don't fight over alpha.
            StopAllCoroutines ();

            if (gameObject.activeInHierarchy) {  //this could be called in OnDestroy, for instance when quitting the level
                StartCoroutine(HideRoutine ());
            }
            else {
                // An inactive object can't run coroutines, so it is deactivated at once; this path
                // never calls OnNotificationCleared.
                gameObject.SetActive(false);
            }
        }
    }

    public void Show()
    {
        _isShowing = true;
        // Restarting stops any running fade and timer, so a second Show resets the countdown.
        StopAllCoroutines ();

        if (gameObject.activeInHierarchy) {
            StartCoroutine(ShowRoutine ());
            StartCoroutine(TimerRoutine ());
        }
        else {
            // Inactive objects can't run coroutines, so the banner gets full alpha at once and no
            // timer starts.
            _canvasGroup.alpha = 1f;
        }
    }
    
    #endregion

    #region Coroutines

    private IEnumerator ShowRoutine()
    {
        Duration duration = new Duration (_fadeDuration);

        while (!duration.HasElapsed) {
            // Alpha follows the elapsed fraction, e.g. 0.25 s into a 0.5 s fade gives alpha 0.5;
            // the assignment after the loop makes sure it ends at exactly 1.
            _canvasGroup.alpha = Mathf.Lerp (0f, 1f, duration.ProportionElapsed);
            yield return null;
        }

        _canvasGroup.alpha = 1f;
    }

    private IEnumerator HideRoutine()
    {
        Duration duration = new Duration (_fadeDuration);

        while (!duration.HasElapsed) {
            _canvasGroup.alpha = Mathf.Lerp (1f, 0f, duration.ProportionElapsed);
            yield return null;
        }

        // Only after the fade-out ends does the display remove this banner from its pool, so it
        // keeps its slot while fading.
        SingletonBehaviour<UIManager>.Instance.NotificationDisplay.OnNotificationCleared (this);
    }

    private IEnumerator TimerRoutine()
    {
        // _duration is the per-priority time chosen in Setup.
        Duration duration = new Duration (_duration, false);

        while (!duration.HasElapsed) {
            yield return null;
        }

        Hide ();
    }

    #endregion

    #region Event Handlers

    public void OnPointerClick(PointerEventData eventData)
    {
        // Only the right button dismisses; the tooltip is cleared first so it doesn't stay over a
        // banner that is fading away.
        if (eventData.button == PointerEventData.InputButton.Right) {
            SingletonBehaviour<UIManager>.Instance.TooltipDisplay.ClearTooltip ();
            _tooltip.Text = string.Empty;
            Hide ();
        }
    }

    #endregion
}
