/*
 * Base class for popup panels. Subclasses call OnShow to activate the panel, register it with
 * UIManager and play its sound. Hide deactivates it, notifies UIManager, then runs the OnHide
 * hook. IsShowing follows activeInHierarchy, so it is also false while a parent is inactive.
 */
using UnityEngine;

public abstract class PopupPanel : MonoBehaviour
{
    public SoundBank _soundOnShow;

    public bool IsShowing {
        get {return gameObject.activeInHierarchy;}
    }

    protected virtual void OnShow()
    {
        gameObject.SetActive (true);
        SingletonBehaviour<UIManager>.Instance.OnShowPopupPanel (this);

        // When no sound is set, the default PopupOpen sound plays.
        if (_soundOnShow != null) {
            Sound.Play (_soundOnShow, 0.0f, "AudioSound");
        }
        else {
            Sound.Play (SoundBank.PopupOpen, 0.0f, "AudioSound");
        }	
    }

    public void Hide()
    {
        gameObject.SetActive (false);
        SingletonBehaviour<UIManager>.Instance.OnHidePopupPanel (this);
        // OnHide runs after deactivation and after UIManager is notified.
        OnHide ();
    }

    protected virtual void OnHide()
    {
        
    }
}
