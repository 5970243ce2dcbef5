/*
 * Drives the top resource bar: an eased matter count, a matter tooltip with the current cap, and a
 * worker counter. Update reads Player and WorkerManager state every frame.
 * ShowNotEnoughMatterFeedback plays a short red, enlarged flash on the matter text and icon,
 * restarting it if already running.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ResourceDisplay : MonoBehaviour
{
    [SerializeField]
    private Text _matterText = null;
    [SerializeField]
    private Text _workerText = null;
    [SerializeField]
    private Image _matterIcon = null;
    [SerializeField]
    private Tooltip _matterTooltip = null;
    [SerializeField]
    private GameObject _workerDisplay = null;

    /// <summary>
    /// The displayed matter value, which trails the player's real matter so changes roll up or down
    /// instead of jumping.
    /// </summary>
    private float _matterAmountNumber = 0f;

    private void Start()
    {
        // Seeding from the current matter stops the counter from rolling up from zero on the first
        // frames.
        _matterAmountNumber = SingletonBehaviour<Player>.Instance.Matter;
    }

    private void Update()
    {
        _matterTooltip.Text = "Stockpiled matter available for spending\n(Current maximum: " + SingletonBehaviour<Player>.Instance.MatterCap + ")";

        // Each frame closes a fraction deltaTime * 5 of the gap; at 60 fps that is about 0.083, so
        // a jump from 0 to 100 shows about 8 after one frame. Mathf.Lerp clamps t at 1, so a long
        // frame snaps straight to the target.
        _matterAmountNumber = Mathf.Lerp(_matterAmountNumber, SingletonBehaviour<Player>.Instance.Matter, Time.deltaTime * 5);
        _matterText.text = _matterAmountNumber.ToString("F0");

        // The worker counter appears only when there are more than one worker in total, and turns
        // red when none are free.
        if (SingletonBehaviour<WorkerManager>.Instance.TotalWorkerCount > 1)
        {
            _workerDisplay.SetActive(true);
            _workerText.text = SingletonBehaviour<WorkerManager>.Instance.NumAvailableWorkers + " / " + SingletonBehaviour<WorkerManager>.Instance.TotalWorkerCount;
            _workerText.color = SingletonBehaviour<WorkerManager>.Instance.NumAvailableWorkers > 0 ? Color.white : Color.red;
        }
        else
        {
            _workerDisplay.SetActive(false);
        }
    }

    public void ShowNotEnoughMatterFeedback()
    {
        // Stopping all coroutines first makes repeated calls restart the flash from full size
        // rather than running overlapping animations.
        StopAllCoroutines();
        StartCoroutine(NotEnoughMatterRoutine());
    }

    private IEnumerator NotEnoughMatterRoutine()
    {
        // The flash runs for the span given to Duration, starting with the text at triple size and
        // red.
        Duration duration = new Duration(1.5f);
        _matterText.color = Color.red;
        _matterText.transform.localScale = new Vector3(3, 3, 3);

        while (!duration.HasElapsed)
        {
            // Both scale and colour ease back with an elastic curve from the starting values
            // toward normal, driven by the proportion of the Duration that has elapsed.
            _matterText.transform.localScale = Easing.Ease(new Vector3(3, 3, 3), Vector3.one, duration.ProportionElapsed, EasingType.ElasticOut);
            _matterText.color = Easing.Ease(Color.red, Color.white, duration.ProportionElapsed, EasingType.ElasticOut);

            // The icon copies the text's scale and colour so both move as one.
            _matterIcon.transform.localScale = _matterText.transform.localScale;
            _matterIcon.color = _matterText.color;

            yield return null;
        }

        // Values are set exactly at the end since the last eased frame may not land on 1 and
        // white.
        _matterText.transform.localScale = Vector3.one;
        _matterText.color = Color.white;
        _matterIcon.transform.localScale = Vector3.one;
        _matterIcon.color = Color.white;
    }
}
