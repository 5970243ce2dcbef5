/*
 * Legend entry for one technology type set in the inspector. On Start it writes the label as "- "
 * plus the enum name, picks its colour from _techColors, and gets its icon from IconManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class TechTreeKeyItem : MonoBehaviour
{
    #region Variables

    [SerializeField] private TechnologyType _techType;
    [SerializeField] private Text _typeName;
    [SerializeField] private Image _colorImage;
    [SerializeField] private Image _typeIconImage;
    /// <summary>
    /// Indexed by TechnologyType's integer value, so it needs one colour per type.
    /// </summary>
    [SerializeField, EnumIndexed(typeof(TechnologyType))] private Color[] _techColors;

    #endregion

    #region Unity Functions

    private void Start()
    {
        _typeName.text = "- " + _techType.ToString ();
        _colorImage.color = _techColors[(int)_techType];
        _typeIconImage.sprite = SingletonBehaviour<IconManager>.Instance.GetTechnologyTypeSprite (_techType);
    }
    #endregion
}
