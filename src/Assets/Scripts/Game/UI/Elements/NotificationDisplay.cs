/*
 * Stacks notification banners vertically, using a ChildPool of Notification children under this
 * transform. Awake works out how many banners fit in the display's height. AddNotification hides
 * the oldest banner still showing when the stack is full, then takes a pooled banner, sets it up
 * and plays a sound chosen by priority. Every frame, Update gives each pooled banner a target Y by
 * its index, so the rest slide up once a banner is removed through OnNotificationCleared at the
 * end of its fade.
 */
using UnityEngine;

public class NotificationDisplay : MonoBehaviour
{
    #region Variables

    [SerializeField] private GameObject _notificationPrefab;
    [SerializeField] private float _spacing = 10.0f;
    
    private ChildPool<Notification> _notifications;
    private float _notificationHeight;
    private int _maxNotifications;

    #endregion

    #region Properties

    public float Height {
        get { return (transform as RectTransform).GetLocalHeight(); }
    }

    #endregion

    #region Unity Functions

    private void Awake()
    {
        // The pool starts with 5 instances of the prefab under this transform.
        _notifications = new ChildPool<Notification> (transform, _notificationPrefab, 5);
        _notificationHeight = (_notificationPrefab.transform as RectTransform).GetLocalHeight ();

        // E.g. a height of 300, a banner height of 50 and spacing of 10 give floor(300 / 60) = 5
        // banners.
        _maxNotifications = Mathf.FloorToInt (Height / (_notificationHeight + _spacing));
    }

    private void Update()
    {
        for (int i = 0; i < _notifications.ElementCount; i++) {
            // Index 0 sits at y 0, index 1 at -(height + spacing), and so on downward.
            _notifications [i].SetTargetYPosition (i * -(_notificationHeight + _spacing));
        }
    }

    #endregion

    #region Public Methods

    public void AddNotification(string message, string tooltip, NotificationPriority priority, Vector3? position, System.Action action)
    {
        //remove least important notifications
        if (_notifications.ElementCount >= _maxNotifications) {
            // Banners already fading out still count in ElementCount, so they are skipped; the
            // first banner still showing is hidden, and the count can briefly go over the maximum
            // until its fade ends.
            for (int i = 0; i < _notifications.ElementCount; i++) {
                if (_notifications [i].IsShowing) {
                    _notifications [i].Hide ();
                    break;
                }
            }
        }

        //add notification
        Notification notification = _notifications.Add ();
        // Moving it to the last sibling draws it after the other banners.
        notification.transform.SetAsLastSibling ();
        notification.Setup (message, tooltip, priority, action);
        PlayNotificationSound (priority);
    }

    private void PlayNotificationSound(NotificationPriority priority)
    {
        // Disastrous and BlackwatchPlaid use the disaster sound; every other priority uses the
        // normal notification sound.
        if (priority == NotificationPriority.Disastrous || priority == NotificationPriority.BlackwatchPlaid) {
            Sound.Play (SoundBank.Disaster, 0.0f, "AudioSound");
        }
        else {
            Sound.Play (SoundBank.Notification, 0.0f, "AudioSound");
        }
    }

    public void AddNotification(string message, string tooltip, NotificationPriority priority, Vector3? position = null)
    {
        //remove least important notifications
        if (_notifications.ElementCount >= _maxNotifications) {
            // Same eviction as the callback overload: hide the first banner still showing.
            for (int i = 0; i < _notifications.ElementCount; i++) {
                if (_notifications [i].IsShowing) {
                    _notifications [i].Hide ();
                    break;
                }
            }
        }

        //add notification
        Notification notification = _notifications.Add ();
        notification.transform.SetAsLastSibling ();

        // This overload passes the pin position, so a click moves the camera.
        notification.Setup (message, tooltip, priority, position);
        PlayNotificationSound (priority);
    }

    public void ClearAllNotifications()
    {
        for (int i = 0; i < _notifications.ElementCount; i++) {
            _notifications [i].Hide ();
        }

        // The pool is emptied at once instead of waiting for each banner's OnNotificationCleared.
        _notifications.Clear ();
    }

    public void OnNotificationCleared(Notification notifiction)
    {
        // Called by Notification.HideRoutine once a banner's fade-out finishes.
        _notifications.Remove (notifiction);
    }
    #endregion
}
