/*
 * A UI row for one resource type and rarity, whose quantity field feeds a gift reward. Hard coins
 * and customization wildcards go straight into a ChestRewardInfo field, and every other type is
 * appended to a ResourceAndQuantity list with the manager's reward path. A caller can run all
 * three Add methods on each row, and the type checks let only one apply.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class OnlineMessageGiftResource : MonoBehaviour
{
    public ResourceTypes m_resourceType;
    public Rarity m_rarity;
    public Image m_icon;
    public InputField m_quantityField;
    
    public void Start()
    {
        
        m_icon.sprite = GFFResourcesManager.Instance.GetResourceIcon(m_resourceType).sprite;

    }

    public void AddHardCoins(ref ChestReward.ChestRewardInfo reward)
    {
        if (m_resourceType == ResourceTypes.HARD_COIN)
        {
            int _temp = 0;
            // Empty or non-numeric text leaves the existing reward value untouched instead of
            // writing zero.
            if(int.TryParse(m_quantityField.text, out _temp))
            {
                reward.hardCoinsContent = _temp;

            }
        }
    }

    public void AddCustomizationWildCards(ref ChestReward.ChestRewardInfo reward)
    {
        if (m_resourceType == ResourceTypes.CUSTOMIZATION_WILDCARD)
        {
            int _temp = 0;
            if(int.TryParse(m_quantityField.text, out _temp))
            {
                reward.guaranteeCustomizationWildCard = _temp;

            }
        }
    }

    public void AddResource(ref List<ChestReward.ResourceAndQuantity> _temp)
    {
        // This skips the two types the other Add methods handle, so no row is counted twice.
        if(m_resourceType != ResourceTypes.HARD_COIN && m_resourceType != ResourceTypes.CUSTOMIZATION_WILDCARD)
        {
            int _quantity = GetQuantity(m_quantityField);
            // Zero, negative or unparseable quantities add no entry.
            if (_quantity > 0)
            {
                ChestReward.ResourceAndQuantity _reward = new ChestReward.ResourceAndQuantity();
                _reward.reward = GFFResourcesManager.Instance.GetResourceOption(m_resourceType).rewardPath;
                _reward.quantity = _quantity;
                _reward.rarity = m_rarity;
                _temp.Add(_reward);
            }
        }

    }
    public void Restart()
    {
        m_quantityField.text = string.Empty;
    }

    private int GetQuantity(InputField _temp)
    {
        int _returnVar = 0;
        // A failed parse sets the out value to 0, so text like "abc" returns 0.
        int.TryParse(_temp.text, out _returnVar);

        return _returnVar;
    }
}
