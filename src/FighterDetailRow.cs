/*
 * Fills one fighter-detail row with a localized title and either a text value or rarity stars.
 * Each overload hides the other display, so a reused row never shows both.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class FighterDetailRow : MonoBehaviour
{
    [SerializeField]
    private Text infoTitleTxt;
    [SerializeField]
    private Text infoValueTxt;
    [SerializeField]
    private RectTransform starsGrp;
    [SerializeField]
    private Image[] starsImgs;
    [SerializeField]
    private Image backgroundImg;

    public void Initialize(string _infoKey, string _value, bool _showBg)
    {
        starsGrp.gameObject.SetActive(false);
        infoValueTxt.gameObject.SetActive(true);
        infoTitleTxt.text = RebornLocalization.Get(_infoKey);
        infoTitleTxt.ArabicFix();

        // Only the critical-chance row is shown as a percentage, so "0.25" becomes "25%". Other
        // values are shown as passed.
        infoValueTxt.text = _infoKey.Equals("CRITICAL_CHANCES") ? ((float.Parse(_value) * 100f).ToString() + "%") : _value;
        backgroundImg.enabled = _showBg;
    }

    public void Initialize(Rarity _rarity, bool _showBg)
    {
        starsGrp.gameObject.SetActive(true);
        infoValueTxt.gameObject.SetActive(false);
        infoTitleTxt.text = RebornLocalization.Get("_RARITY");
        infoTitleTxt.ArabicFix();

        for (int i = 0; i < starsImgs.Length; i++)
        {
            // Stars up to and including the rarity index are shown, so rarity value 2 lights stars
            // 0 to 2.
            starsImgs[i].gameObject.SetActive(i <= (int)_rarity);
        }
        backgroundImg.enabled = _showBg;
    }
}
