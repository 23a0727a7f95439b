/*
 * Drives a two-state switch between "LIVE" and "PREVIEW" that animates its label and thumb with
 * DOTween. ToggleOption stores the state first because the tween callbacks read isOn when they
 * finish.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public partial class OffersConfiguratorGamesparksToggle : MonoBehaviour
{
    #region PUBLIC_VARS
    public bool isOn
    {
        get;
        private set;
    }
    #endregion

    #region PUBLIC_METHODS
    /// <summary>
    /// The thumb's RectTransform is cached here, so this must run before any ToggleOption call.
    /// </summary>
    public void Initialize(bool _enabled)
    {
        thumbTr = thumbImg.GetComponent<RectTransform>();
        this.ToggleOption(_enabled, true);
    }

    /// <summary>
    /// Fades the label's alpha to zero, swaps the text, then fades back. A forced call uses zero
    /// duration, and DOKill stops any running fade first.
    /// </summary>
    private void DoTextTween(bool _isForced)
    {
        var originalCol = toggleTxt.color;
        var col = originalCol;
        col.a = 0;

        var animTime = _isForced ? 0 : 0.25f;

        toggleTxt.DOKill();
        toggleTxt.DOColor(col, animTime).OnComplete(() =>
        {
            toggleTxt.text = this.isOn ? "LIVE" : "PREVIEW";
            toggleTxt.DOKill();
            toggleTxt.DOColor(originalCol, animTime);
        });
    }

    private void DoIconTween(bool _isForced)
    {
        var newPos = thumbTr.anchoredPosition;
        // On puts the thumb at -enabledIconX and off at +enabledIconX.
        newPos.x = this.isOn ? -enabledIconX : enabledIconX;
        var animTime = _isForced ? 0 : 0.5f;

        thumbTr.DOKill();

       

        // The button stays disabled until the slide ends and the sprites are swapped.
        btn.interactable = false;
        thumbTr.DOAnchorPos(newPos, animTime).OnComplete(() =>
        {
            thumbImg.sprite = this.isOn ? iconOnSp : iconOffSp;
            bgImg.sprite = this.isOn ? bgOnSp : bgOffSp;
            btn.interactable = true;
        });
    }

    public void ToggleOption(bool _toggle, bool _isForced = false)
    {
        this.isOn = _toggle;
        this.DoTextTween(_isForced);
        this.DoIconTween(_isForced);
    }
    #endregion
}
