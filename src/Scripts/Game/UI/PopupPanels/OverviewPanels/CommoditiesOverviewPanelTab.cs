/*
 * Builds one overview column per Commodity value in Awake, placed under the column parent. Every
 * frame it pushes each commodity's overview data from KingdomHistoryManager into its column.
 */
using UnityEngine;
using UnityEngine.UI;

public class CommoditiesOverviewPanelTab : MonoBehaviour {

    #region Variables

    [SerializeField] private GameObject _columnPrefab;
    [SerializeField] private RectTransform _columnParent;

    /// <summary>
    /// Sized to the number of Commodity values, and each index equals the enum's integer value.
    /// </summary>
    private CommodityOverviewColoumn[] _commodityColoumns = new CommodityOverviewColoumn[EnumUtils.GetCount<Commodity>()];

    #endregion

    #region Unity Functions

    private void Awake()
    {
        for (int i = 0; i < EnumUtils.GetCount<Commodity>(); i++) {
            _commodityColoumns[i] = Instantiate (_columnPrefab).GetComponent<CommodityOverviewColoumn> ();
            _commodityColoumns [i].transform.SetParent (_columnParent);
            // The scale is reset after SetParent, because parenting keeps the world transform,
            // which under a scaled canvas would leave a local scale other than one.
            _commodityColoumns [i].transform.localScale = Vector3.one;
            _commodityColoumns [i].Setup ((Commodity)i);
        }
    }

    private void Update()
    {
        for (int i = 0; i < _commodityColoumns.Length; i++) {
            // Data is fetched fresh every frame for every commodity while the tab is active.
            _commodityColoumns [i].SetValues (SingletonBehaviour<KingdomHistoryManager>.Instance.GetCommodityOverviewData ((Commodity)i));
        }
    }

    #endregion
}
