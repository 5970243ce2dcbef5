/*
 * Shows tutorial messages in a panel whose parent object is activated to show it and deactivated
 * to hide it. Show(int) pages through stored tutorial steps, setting previous and next buttons
 * from the step index and the tutorial progress. The message overloads show a one-off forced
 * message with a highlight and no paging, and tell the TutorialManager it opened; Hide tells it
 * the panel closed only for such messages. Pressing Space while visible hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialPanel : MonoBehaviour
{
    [SerializeField]
    private RectTransform _hightlightImage = null;
    [SerializeField]
    private Text _tutorialText = null;

    [SerializeField]
    private Image _tutImage = null;
    [SerializeField]
    private Sprite _defaultSprite = null;

    [SerializeField]
    private TutorialPageButton _prevButton = null;
    [SerializeField]
    private TutorialPageButton _nextButton = null;

    private bool _forcedTut = false;//For "please move the camera" type stuff, that isn't to do with lessons. 

    public void Show(int tutIndex)
    {
        // The forced flag survives only when the panel is already visible, so paging from inside a
        // visible forced message still reports the close, while opening a stored page on a hidden
        // panel clears it.
        _forcedTut &= transform.parent.gameObject.activeSelf;

        _tutImage.sprite = SingletonBehaviour<TutorialManager>.Instance.GetSpriteForStep(tutIndex);
        // Steps without their own sprite fall back to the default image.
        if (_tutImage.sprite == null)
        {
            _tutImage.sprite = _defaultSprite;
        }
        transform.parent.gameObject.SetActive(true);
        
        // Stored pages move the highlight to (-100, -100), which puts it off the visible area.
        _hightlightImage.SetPositionAndRotation(new Vector2(-100f, -100f), Quaternion.identity);
        _tutorialText.text = SingletonBehaviour<TutorialManager>.Instance.GetMessageForStep(tutIndex);

        Sound.Play(SoundBank.PopupOpen);

        // Index 0 or below has no previous page.
        if (tutIndex <= 0)
        {
            _prevButton.gameObject.SetActive(false);
        }
        else
        {
            _prevButton.SetPageIndex(tutIndex - 1);
            _prevButton.gameObject.SetActive(true);
        }

        // Next is hidden from the last reached step on; e.g. with TutorialStepIndex 3, page 2 has
        // no next button.
        if (tutIndex >= SingletonBehaviour<TutorialManager>.Instance.TutorialStepIndex - 1)
        {
            _nextButton.gameObject.SetActive(false);
        }
        else
        {
            _nextButton.SetPageIndex(tutIndex + 1);
            _nextButton.gameObject.SetActive(true);
        }
        // Outside the running tutorial the limit becomes the full step count instead, so with 10
        // steps, page 2 gets a next button pointing to 3.
        if (!AutoSingletonBehaviour<GameSession>.Instance.IsShowingTutorial)
        {
            if (tutIndex >= (SingletonBehaviour<TutorialManager>.Instance.TutorialStepsCount - 1))
            {
                _nextButton.gameObject.SetActive(false);
            }
            else
            {
                _nextButton.SetPageIndex(tutIndex + 1);
                _nextButton.gameObject.SetActive(true);
            }
        }
    }

    public void Show(string message, Vector2 highlightPos, Sprite tutSprite)
    {
        // Marks the message as forced so Hide reports the close to the TutorialManager.
        _forcedTut = true;
        _tutImage.sprite = tutSprite;

        transform.parent.gameObject.SetActive(true);
        _hightlightImage.SetPositionAndRotation(highlightPos.ToVector3(), Quaternion.identity);
        _tutorialText.text = message;

        SingletonBehaviour<TutorialManager>.Instance.OnShowTutorialPanel();

        Sound.Play(SoundBank.PopupOpen);
        // Forced messages stand alone, so both paging buttons are hidden.
        _prevButton.gameObject.SetActive(false);
        _nextButton.gameObject.SetActive(false);
    }

    public void Show(string message, Vector2 highlightPos)
    {
        Show(message, highlightPos, _defaultSprite);
    }

    public void Hide()
    {
        transform.parent.gameObject.SetActive(false);
        // Only forced messages notify the TutorialManager on close.
        if (_forcedTut)
            SingletonBehaviour<TutorialManager>.Instance.OnHideTutorialPanel();
    }

    private void Update()
    {
        // Space hides the panel only while its parent is visible in the hierarchy.
        if (transform.parent.gameObject.activeInHierarchy && Input.GetKeyUp(KeyCode.Space))
        {
            Hide();
        }
    }
}
