/*
 * Fills one stat row with an icon, a localized name and a value, and can show a bonus line
 * computed from that value. Initialize stores statType and value, which SetBonusIfAvailable later
 * reads, so it must run first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public partial class StatDetail : MonoBehaviour
{
    /// <summary>
    /// statTxt and bonusText are optional; the bonus line is hidden here and shown again only by
    /// SetBonusIfAvailable.
    /// </summary>
    public void Initialize(Sprite _sprite, StatType _statType, float _value, bool _showPercentage = false)
    {
        statType = _statType;
        statImg.sprite = _sprite;

        if(bonusText != null)
        {
            bonusText.gameObject.SetActive(false);
        }
        if (statTxt != null)
        {
            statTxt.text = RebornLocalization.Get(_statType.ToString());
            statTxt.ArabicFix();
        }
        value = _value;

        // Percentage mode treats the value as a multiplier: 1.25 gives (1.25 - 1) * 100 = 25,
        // shown as "25 %". The casts truncate, so 12.7 shows as 12.
        if (_showPercentage)
        {
            int value = (int)((this.value - 1) * 100);
            valueTxt.text = string.Format("{0} %", value);
        }
        else
        {
            valueTxt.text = ((int)this.value).ToString();
        }
    }
    public void InitializeNullMainStat()
    {
        statImg.gameObject.SetActive(false);

        if (statTxt != null)
		{
            statTxt.gameObject.SetActive(false);
        }

        valueTxt.gameObject.SetActive(false);
        if(bonusText != null)
        {
            bonusText.gameObject.SetActive(false);
        }
    }
    public void Initialize(EquipableItemDefinition _item)
    {
        var mainStat = _item.GetMainStat();

        // Non-additive main stats are shown as percentages, using the value at index 0.
        if (mainStat != null)
            Initialize(mainStat.statModifier.fighterStat.sprite, mainStat.GetStatType(), mainStat.GetValue(0), !mainStat.isAdditive);
        else
            InitializeNullMainStat();
        
    }

    public void SetBonusIfAvailable(Dictionary<StatType, float> _statBonus)
    {
        if (_statBonus != null && _statBonus.ContainsKey(statType) && bonusText != null)
        {
            bonusText.gameObject.SetActive(true);
            // The bonus scales the stored value: value 200 with a bonus of 0.15 shows "+30".
            float bonusValue = value * _statBonus[statType];
            bonusText.text = string.Format("+{0}", Mathf.RoundToInt(bonusValue));
        }
    }
}
