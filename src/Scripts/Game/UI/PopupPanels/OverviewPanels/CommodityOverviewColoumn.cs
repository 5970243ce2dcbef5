/*
 * Shows one commodity's statistics in the overview table. Setup sets the icon and tooltip name
 * once. SetValues formats each figure and colours it, turning everything grey when the commodity
 * has no producers or consumers. Otherwise it moves each value between green and white or red
 * across fixed thresholds.
 */
using UnityEngine;
using UnityEngine.UI;

public class CommodityOverviewColoumn : MonoBehaviour {

    #region Variables

    [SerializeField] private Text _numProducersText;
    [SerializeField] private Text _numConsumersText;
    [SerializeField] private Text _avgProductionTimeText;
    [SerializeField] private Text _avgConsumerWaitTimeText;
    [SerializeField] private Text _avgWorkerWaitTimeText;
    [SerializeField] private Text _avgTravelDistanceText;
    [SerializeField] private Text _avgProducerUptimeText;
    [SerializeField] private Text _avgConsumerUptimeText;
    [SerializeField] private Image _image;
    [SerializeField] private Tooltip _tooltip;

    #endregion

    #region Public Methods

    public void Setup(Commodity commodity)
    {
        _image.sprite = SingletonBehaviour<IconManager>.Instance.GetCommoditySprite (commodity);
        _tooltip.Text = SingletonBehaviour<NameManager>.Instance.GetCommodityName (commodity);
    }

    public void SetValues(CommodityOverviewData data)
    {
        _numProducersText.text = data._numProducers.ToString();
        _numConsumersText.text = data._numConsumers.ToString();
        // F0 rounds to whole seconds, e.g. 12.6 becomes "13s".
        _avgProductionTimeText.text = data._avgProductionTime.ToString ("F0") + "s";
        _avgConsumerWaitTimeText.text = data._avgConsumerWaitTime.ToString ("F0") + "s";
        _avgWorkerWaitTimeText.text = data._avgWaitingforWorkerTime.ToString ("F0") + "s";
        // A NaN average is shown as "0" instead of "NaN".
        _avgTravelDistanceText.text = float.IsNaN(data._avgTravelDistance) ? "0" : data._avgTravelDistance.ToString ("F0");
        // P0 scales a 0..1 fraction to a whole percentage, e.g. 0.734 becomes about 73%.
        _avgProducerUptimeText.text = data._avgPercentProducerUptime.ToString ("P0");
        _avgConsumerUptimeText.text = data._avgPercentConsumerUptime.ToString ("P0");

        // With no producers and no consumers, all figures are greyed out.
        if (data._numProducers + data._numConsumers <= 0) {
            _numProducersText.color = Color.grey;
            _numConsumersText.color = Color.grey;
            _avgProductionTimeText.color = Color.grey;
            _avgConsumerWaitTimeText.color = Color.grey;
            _avgWorkerWaitTimeText.color = Color.grey;
            _avgTravelDistanceText.color = Color.grey;
            _avgProducerUptimeText.color = Color.grey;
            _avgConsumerUptimeText.color = Color.grey;
        } else {
            _numProducersText.color = Color.white;
            _numConsumersText.color = Color.white;
            // Green at 30 s or less, white at 60 s or more; 45 s gives t = 0.5, halfway between.
            _avgProductionTimeText.color = Color.Lerp (Color.green, Color.white, Mathf.InverseLerp (30f, 60f, data._avgProductionTime));
            // Green at 10 s or less, red at 60 s or more; 35 s gives t = 0.5.
            _avgConsumerWaitTimeText.color = Color.Lerp (Color.green, Color.red, Mathf.InverseLerp (10f, 60f, data._avgConsumerWaitTime));
            _avgWorkerWaitTimeText.color = Color.Lerp (Color.green, Color.red, Mathf.InverseLerp (10f, 60f, data._avgWaitingforWorkerTime));
            // The distance runs green at 10 or less to red at 30 or more; NaN counts as 0, so it
            // shows green.
            _avgTravelDistanceText.color = Color.Lerp (Color.green, Color.red, Mathf.InverseLerp (10f, 30f, float.IsNaN(data._avgTravelDistance) ? 0 : data._avgTravelDistance));
            // The uptime fraction is used directly as t, so 0 is red and 1 is green.
            _avgProducerUptimeText.color = Color.Lerp (Color.red, Color.green, data._avgPercentProducerUptime);
            _avgConsumerUptimeText.color = Color.Lerp (Color.red, Color.green, data._avgPercentConsumerUptime);
        }
    }

    #endregion
}
