/*
 * Fills a floating gladiator thumbnail with a snapshot and a localized name, then opens it over
 * the given training building through the base Open.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Reborn;
public partial class GladiatorThumbnail : GFFUIFloat
{
    #region Methods

    public void Setup(TrainingBuilding _building, string _thumbId, string _fighterName, GameObject _obj, string _thumbType)
    {
        thumbnail.TakeSnapshot(_thumbId, _obj, _thumbType, true);
        gladiatorName.text = _fighterName;
        
        RebornLocalizationExt.ArabicFix(gladiatorName);
        Open(_building.transform);
    }

    #endregion
}
