/*
 * Shows a stat bonus as the stat's sprite and a signed percentage, tinted with the bonus color of
 * the combat HUD found by the HudCamera tag.
 */
using UnityEngine;

public partial class FighterStatBonus : MonoBehaviour
{
    public UnityEngine.UI.Image classIcon;
    public UnityEngine.UI.Text quantityText;

    public void Initialize(FighterStatSO _stat, float _bonus)
    {
        GameObject gameObject = GameObject.FindGameObjectWithTag("HudCamera");
        Color color = gameObject.GetComponent<NewCombatHud>().bonusColor;
        this.classIcon.sprite = _stat.sprite;
        // The fraction is scaled to a percentage and rounded, so a bonus of 0.126 reads "+13%".
        this.quantityText.text = string.Format("+{0}%", Mathf.RoundToInt(_bonus * 100f));
        this.classIcon.color = color;
        this.quantityText.color = color;
    }
}
