/*
 * Resets a secondary forge item through the base reset, then hides its selection marker.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public partial class GFFForgeSecondaryItem : GFFForgeItemBase
{
    public override void Reset()
    {
        base.Reset();
        selected.gameObject.SetActive(false);
    }
}
