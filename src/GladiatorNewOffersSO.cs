/*
 * Holds a list of gladiator offers and looks one up either by shop item or by offer type, then
 * returns that offer's rewards, its chest reward info, or whether its chest guarantees no item
 * kinds at all. Lookups scan the list in order and return the first match. A validation flag is
 * only stored here: callers set it, clear it and read it back.
 */
using System.Collections.Generic;
using UnityEngine;

public class NewOffersScriptableObject : ScriptableObject
{
    public List<GladiatorOfferStructure> offers;

    private bool isValidated;

    /// <summary>
    /// When no offer matches, the result is a fresh empty RewardsRegistry rather than null. On a
    /// match, the lookup runs twice.
    /// </summary>
    public RewardsRegistry GetReward(BravoShopItem item)
    {
        RewardsRegistry rewards = new RewardsRegistry();

        if (GetOffer(item) != null)
            rewards = GetOffer(item).GetReward();

        return rewards;
    }
    
    /// <summary>
    /// Unlike GetReward, this returns null when no offer has the given type.
    /// </summary>
    public ChestReward.ChestRewardInfo GetChestRewardInfo(NewOffers item)
    {
        ChestReward.ChestRewardInfo chestRewardInfo = null;
        if (GetOffer(item) != null)
            chestRewardInfo = GetOffer(item).GetChestReward();

        return chestRewardInfo;
    }

    /// <summary>
    /// This is a linear scan using ==. If the list holds duplicate entries, the earliest one wins.
    /// </summary>
    public GladiatorOfferStructure GetOffer(BravoShopItem item)
    {
        for(int i =0; i < offers.Count; i++)
        {
            if (offers[i].GetShopItem() == item)
            {
                return offers[i];
            }
        }

        return null;
    }
    
    public GladiatorOfferStructure GetOffer(NewOffers item)
    {
        for (int i = 0; i < offers.Count; i++)
        {
            if (offers[i].GetOfferType() == item)
            {
                return offers[i];
            }
        }

        return null;
    }

    public bool isHardCoinsOnly(BravoShopItem item)
    {
        // The item must match an offer, because the result is dereferenced with no null check.
        GladiatorOfferStructure offerStructure = GetOffer(item);
        ChestReward.ChestRewardInfo rw = offerStructure.GetChestReward();

        bool hardCoinsOnly;

        // Any guaranteed booster, equipable, forge stone, consumable, resource, statue or
        // customization wildcard makes the result false. For example, a chest with one forge stone
        // and nothing else gives false; only a chest with none of these gives true.
        if (rw.guaranteeBoosters.Count > 0 || rw.guaranteeEquipable.Count > 0)
        {
            hardCoinsOnly = false;
        }
        else if (rw.guaranteeForgeStone.Count > 0)
        {
            hardCoinsOnly = false;
        }
        else if (rw.guaranteeConsumables.Count > 0 || rw.guaranteeResources.Count > 0 || rw.guaranteeStatues.Count > 0 || rw.guaranteeCustomizationWildCard > 0)
        {
            hardCoinsOnly = false;
        }
        else
        {
            hardCoinsOnly = true;
        }

        return hardCoinsOnly;
    }

    /// <summary>
    /// It's validated only if they pass ValidatePassed.
    /// </summary>
    public void ValidatePassed()
    {
        isValidated = true;
    }

    public void NeedToValidate()
    {
        isValidated = false;
    }

    public bool IsValidated()
    {
        return isValidated;
    }
}
