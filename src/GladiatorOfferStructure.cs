/*
 * Describes one paid special offer set up in the Unity inspector: an offer kind, a chest reward
 * template, a title and an analytics id. GetReward asks the shop's reward generator for a gift
 * chest scaled to the player's fighter level. It then marks the result as a paid gift that sends
 * analytics. IsValid checks the payment item and the reward template, and ValidateSwitchLayout
 * then picks one shape rule for the offer kind. Each rule inspects the template's guaranteed lists
 * and amounts.
 */
using System;
using UnityEngine;

[System.Serializable]
public partial class GladiatorOfferStructure 
{
    /// <summary>
    /// Used only to name the offer in the error messages built by IsValid.
    /// </summary>
    [SerializeField]
    private string title;
    public string messageKey;

    [SerializeField]
    private NewOffers m_offer;
    [SerializeField]
    private ChestReward.ChestRewardInfo m_reward;

    [SerializeField]
    private string m_analitycId;

    #region Veriables Getters
    /// <summary>
    /// Builds a fresh registry on each call, so the generated content can differ between calls.
    /// </summary>
    public RewardsRegistry GetReward()
    {
        RewardsRegistry ret = new RewardsRegistry();

        const string GIFT_CHEST_PATH = "MerchantChest/Merchant_SpecialOffer_Chest_Prefab";

        int level;
        // When no game data exists, the generator gets a fixed level of 50 instead of the
        // fighters' tweaked meta level.
        if (GameFSM.gameData == null)
            level = 50;
        else
            level = GameFSM.gameData.GetFightersTweakedMetalevel();

        RewardsRegistry auxReward = new RewardsRegistry();
        auxReward = ShopOffersManager.Instance.m_rewardGenerator.GenerateReward(m_reward, level, GIFT_CHEST_PATH, false, true);
        auxReward.isAGift = true;

        ret.isAGift = true;
        ret.chestPath = GIFT_CHEST_PATH;
        // sendAnalitycs, analitycsId and isPayment are assigned after the merge, so the returned
        // registry ends with this offer's values for them.
        ret.Merge(auxReward);
        ret.sendAnalitycs = true;
        ret.analitycsId = m_analitycId;

        ret.isPayment = true;

        return ret;
    }

    public BravoShopItem GetShopItem() { return m_shopItem; }

    public ChestReward.ChestRewardInfo GetChestReward() { return m_reward; }
    public NewOffers    GetOfferType()   { return m_offer;    }
    #endregion

    #region Validators
    /// <summary>
    /// Returns true only when m_shopItem is non-null, m_reward.AreValid() passes and the rule for
    /// m_offer passes, checked in that order. On the first failure it writes a formatted message
    /// naming the title into error. On success error is left as the caller passed it.
    /// </summary>
    public bool IsValid( ref string error)
    {
        if (m_shopItem != null)
        {
            if(m_reward.AreValid())
            {
                // The shape rule runs only after AreValid succeeds, so each rule can rely on
                // whatever AreValid checks.
                if (!ValidateSwitchLayout(m_reward))
                {
                    error = string.Format("La oferta {0} esta mal configurada", title);
                    return false;
                }
            }
            else
            {
                error = string.Format("En la oferta {0} algo seleccionado no existe", title);
                return false;
            }

        }
        else
        {
            error = string.Format("En la oferta {0} el pago es nulo", title);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Offer kinds with no case fall into default and return false, so a new NewOffers value makes
    /// every offer of that kind invalid until it gets a case here. The branch is chosen from
    /// m_offer, not from the reward argument.
    /// </summary>
    public bool ValidateSwitchLayout( ChestReward.ChestRewardInfo reward)
    {
       
        bool valid = false;
        switch (m_offer)
        {
            case NewOffers.GET_GLADIATORS_PACK_1:
            case NewOffers.GET_GLADIATORS_PACK_2:
            case NewOffers.GET_GLADIATORS_PACK_3:
                valid = ValidateGetGlads( reward);
                break;
            case NewOffers.BOOSTER_GLAD_ALL_LOW:
            case NewOffers.BOOSTER_GLAD_ALL_NORMAL:
            case NewOffers.BOOSTER_GLAD_ALL_HIGH:
                valid = ValidateBoostGladsAll( reward);
                break;
            case NewOffers.BOOSTER_GLAD_SS_LOW:
            case NewOffers.BOOSTER_GLAD_SS_NORMAL:
            case NewOffers.BOOSTER_GLAD_SS_HIGH:
                valid = ValidateBoostGladsSS( reward);
                break;
            case NewOffers.BOOSTER_GLAD_TWO_HANDS_LOW:
            case NewOffers.BOOSTER_GLAD_TWO_HANDS_NORMAL:
            case NewOffers.BOOSTER_GLAD_TWO_HANDS_HIGH:
                valid = ValidateBoostTwoHands( reward);
                break;
            case NewOffers.BOOSTER_GLAD_DUAL_LOW:
            case NewOffers.BOOSTER_GLAD_DUAL_NORMAL:
            case NewOffers.BOOSTER_GLAD_DUAL_HIGH:
                valid = ValidateBoostGladsDual( reward);
                break;
            case NewOffers.CONSUMABLE_TRAIN_PACK_1:
            case NewOffers.CONSUMABLE_TRAIN_PACK_2:
            case NewOffers.CONSUMABLE_TRAIN_PACK_3:
                valid = ValidateConsumablesTraining( reward);
                break;
            case NewOffers.CUSTOMIZATION_PACK_1:
            case NewOffers.CUSTOMIZATION_PACK_2:
            case NewOffers.CUSTOMIZATION_PACK_3:
                valid = ValidateCustomization( reward);
                break;
            case NewOffers.FORGE_PACK_1:
            case NewOffers.FORGE_PACK_2:
            case NewOffers.FORGE_PACK_3:
                valid = ValidateForge( reward);
                break;
            case NewOffers.BOOSTER_GLAD_SPEAR_LOW:
            case NewOffers.BOOSTER_GLAD_SPEAR_NORMAL:
            case NewOffers.BOOSTER_GLAD_SPEAR_HIGH:
                valid = ValidateBoostGladsSpear( reward);
                break;
            case NewOffers.HARD_COINS_PACK_1:
            case NewOffers.HARD_COINS_PACK_2:
            case NewOffers.HARD_COINS_PACK_3:
            case NewOffers.HARD_COINS_PACK_4:
            case NewOffers.HARD_COINS_PACK_5:
                valid = ValidateGems(reward);
                break;
            case NewOffers.CONSUMABLE_EXP_PACK_1:
            case NewOffers.CONSUMABLE_EXP_PACK_2:
            case NewOffers.CONSUMABLE_EXP_PACK_3:
                valid = ValidateConsumablesExp(reward);
                break;
            case NewOffers.CONSUMABLE_HEALTH_PACK_1:
            case NewOffers.CONSUMABLE_HEALTH_PACK_2:
            case NewOffers.CONSUMABLE_HEALTH_PACK_3:
                valid = ValidateConsumablesHealth(reward);
                break;
            default:
                break;

        }
        return valid;
    }

    // Validaciones para poner en true en el editor x esta todo joya.
    
    #region Get Glads
    public bool ValidateGetGlads( ChestReward.ChestRewardInfo reward)
    {
        bool equipment = false;
        bool artifact = false;
        if (reward.guaranteeEquipable.Count == 1 && reward.guaranteeEquipable[0].quantityOrRolls > 0)
        {
            equipment = true;
        }
        if (reward.guaranteeStatues.Count == 1 && reward.guaranteeStatues[0].quantityOrRolls > 0)
        {
            artifact = true;
        }
        if (artifact && equipment)
            return reward.guaranteeCustomizationWildCard > 0;
        else
            return false;
    }
    #endregion Get Glads

    #region Boost All
    /// <summary>
    /// Needs exactly one equipable entry with positive quantityOrRolls whose path is exactly the
    /// base equipable table. It also needs exactly one consumable entry whose path contains "XP".
    /// The consumable's quantity is never checked.
    /// </summary>
    public bool ValidateBoostGladsAll( ChestReward.ChestRewardInfo reward)
    {
        bool equipement = false;
        bool boost = false;
        bool consumable = false;
        bool consumableXp = false;
        if (reward.guaranteeEquipable.Count == 1 && reward.guaranteeEquipable[0].quantityOrRolls > 0)
        {
            equipement = true;
            // Exact comparison, so the suffixed tables used by the other boost rules, such as the
            // Shield or Dual variants, do not pass here.
            if (reward.guaranteeEquipable[0].itemOrPath == "LootTables/InitialTable/EquipableItemTable")
            {
                boost = true;
            }
        }

        // A count of zero or of two or more consumables fails the rule even when an XP entry is
        // present.
        if (reward.guaranteeConsumables.Count == 1)
        {
            consumable = true;
            // string.Contains is ordinal and case-sensitive, so a path with "Xp" or "xp" does not
            // count.
            if (reward.guaranteeConsumables[0].itemOrPath.Contains("XP"))
            {
                consumableXp = true;
            }
        }

        if (equipement && boost && consumable)
            return consumableXp;
        else
            return false;

    }
    #endregion

    #region Boost SS
    /// <summary>
    /// Same shape as ValidateBoostGladsAll, except that the equipable path must equal the
    /// Shield-suffixed table.
    /// </summary>
    public bool ValidateBoostGladsSS( ChestReward.ChestRewardInfo reward)
    {
        bool equipement = false;
        bool boost = false;
        bool consumable = false;
        bool consumableXp = false;
        if (reward.guaranteeEquipable.Count == 1 && reward.guaranteeEquipable[0].quantityOrRolls > 0)
        {
            equipement = true;
            if (reward.guaranteeEquipable[0].itemOrPath == "LootTables/InitialTable/EquipableItemTable Shield")
            {
                boost = true;
            }
        }

        if (reward.guaranteeConsumables.Count == 1)
        {
            consumable = true;
            if (reward.guaranteeConsumables[0].itemOrPath.Contains("XP"))
            {
                consumableXp = true;
            }
        }
        if (equipement && boost && consumable)
            return consumableXp;
        else
            return false;
    }
    #endregion

    #region Boost Dual
    /// <summary>
    /// Same shape as ValidateBoostGladsAll, except that the equipable path must equal the
    /// Dual-suffixed table.
    /// </summary>
    public bool ValidateBoostGladsDual( ChestReward.ChestRewardInfo reward)
    {
        bool equipement = false; 
        bool boost      = false;
        bool consumable = false;
        bool consumableXp = false;
        if (reward.guaranteeEquipable.Count == 1 && reward.guaranteeEquipable[0].quantityOrRolls > 0)
        {   
            equipement = true;
            if (reward.guaranteeEquipable[0].itemOrPath == "LootTables/InitialTable/EquipableItemTable Dual")
            {
                boost = true;
            }
        }

        if(reward.guaranteeConsumables.Count == 1)
        {
            consumable = true;
            if(reward.guaranteeConsumables[0].itemOrPath.Contains("XP"))
            {
                consumableXp = true;
            }
        }
        if (equipement && boost && consumable)
            return consumableXp;
        else
            return false;
    }
    #endregion

    #region Boost TwoHands
    /// <summary>
    /// Same shape as ValidateBoostGladsAll, except that the equipable path must equal the
    /// TwoHanded-suffixed table.
    /// </summary>
    public bool ValidateBoostTwoHands( ChestReward.ChestRewardInfo reward)
    {
        bool equipement = false; 
        bool boost = false;
        bool consumable = false;
        bool consumableXp = false;
        if (reward.guaranteeEquipable.Count == 1 && reward.guaranteeEquipable[0].quantityOrRolls > 0)
        {
            equipement = true;
            if (reward.guaranteeEquipable[0].itemOrPath == "LootTables/InitialTable/EquipableItemTable TwoHanded")
            {
                boost = true;
            }
        }

        if (reward.guaranteeConsumables.Count == 1)
        {
            consumable = true;
            if (reward.guaranteeConsumables[0].itemOrPath.Contains("XP"))
            {
                consumableXp = true;
            }
        }
        if (equipement && boost && consumable)
            return consumableXp;
        else
            return false;
    }
    #endregion

    #region Boost Spear
    /// <summary>
    /// Same shape as ValidateBoostGladsAll, except that the equipable path must equal the
    /// Spear-suffixed table.
    /// </summary>
    public bool ValidateBoostGladsSpear( ChestReward.ChestRewardInfo reward)
    {
        bool equipement = false;
        bool boost      = false;
        bool consumable = false;
        bool consumableXp = false;
        if (reward.guaranteeEquipable.Count == 1 && reward.guaranteeEquipable[0].quantityOrRolls > 0)
        {
            equipement = true;
            if (reward.guaranteeEquipable[0].itemOrPath == "LootTables/InitialTable/EquipableItemTable Spear")
            {
                boost = true;
            }
        }

        if (reward.guaranteeConsumables.Count == 1)
        {
            consumable = true;
            if (reward.guaranteeConsumables[0].itemOrPath.Contains("XP"))
            {
                consumableXp = true;
            }
        }
        if (equipement && boost && consumable)
            return consumableXp;
        else
            return false;
    }
    #endregion

    #region Gems
    /// <summary>
    /// Only the hard coin amount matters; the guaranteed lists are ignored, so a template with 0
    /// coins fails whatever else it contains.
    /// </summary>
    public bool ValidateGems( ChestReward.ChestRewardInfo reward)
    {        
        return (reward.hardCoinsContent > 0);
    }
    #endregion

    #region Forge
    public bool ValidateForge( ChestReward.ChestRewardInfo reward)
    {
        // The && short-circuits, so index 0 is read only when the list has exactly one entry.
        return reward.guaranteeForgeStone.Count == 1 && reward.guaranteeForgeStone[0].quantityOrRolls > 0;
    }
    #endregion

    #region Customization
    public bool ValidateCustomization( ChestReward.ChestRewardInfo reward)
    {
        // Only the wildcard count is checked; any other guaranteed content is accepted.
        return reward.guaranteeCustomizationWildCard > 0;
    }
    #endregion

    #region Consumables XP
    /// <summary>
    /// Needs exactly one consumable and exactly one booster, and both paths must contain "XP".
    /// Quantities are not checked, so an entry with zero rolls still passes.
    /// </summary>
    public bool ValidateConsumablesExp( ChestReward.ChestRewardInfo reward)
    {
        bool consumableArena = false;
        bool consumable = false;
        bool booster = false;
        bool boost  = false;
        if(reward.guaranteeConsumables.Count == 1)
        {
            consumableArena = true;
            if (reward.guaranteeConsumables[0].itemOrPath.Contains("XP"))
            {
                consumable = true;
            }
        }
        if (reward.guaranteeBoosters.Count == 1)
        {
            booster = true;
            if (reward.guaranteeBoosters[0].itemOrPath.Contains("XP"))
            {
                boost = true;
            }
        }
        if (consumableArena && consumable && booster)
            return boost;
        else
            return false;
    }
    #endregion

    #region Consumables Health
    /// <summary>
    /// Needs exactly one consumable and exactly one booster. The consumable path must contain
    /// uppercase "HEALING", while the booster path must contain "Healing". Because Contains is
    /// case-sensitive, swapping these casings makes the rule fail.
    /// </summary>
    public bool ValidateConsumablesHealth( ChestReward.ChestRewardInfo reward)
    {
        bool consumableArena = false;
        bool consumable      = false;
        bool booster         = false;
        bool boost           = false;
        if (reward.guaranteeConsumables.Count == 1)
        {
            consumableArena = true;
            if (reward.guaranteeConsumables[0].itemOrPath.Contains("HEALING"))
            {
                consumable = true;
            }
        }
        if (reward.guaranteeBoosters.Count == 1)
        {
            booster = true;
            if (reward.guaranteeBoosters[0].itemOrPath.Contains("Healing"))
            {
                boost = true;
            }
        }
        if(consumableArena && consumable && booster)
            return boost;
        else
            return false;
    }
    #endregion

    #region Consumables Training
    /// <summary>
    /// Needs exactly one consumable and exactly one booster. The consumable path must contain
    /// uppercase "TRAINING", while the booster path must contain "Training", with the same
    /// case-sensitive matching as the health rule.
    /// </summary>
    public bool ValidateConsumablesTraining( ChestReward.ChestRewardInfo reward)
    {
        bool consumableArena = false;
        bool consumable = false;
        bool booster = false;
        bool boost = false;
        if (reward.guaranteeConsumables.Count == 1)
        {
            consumableArena = true;
            if (reward.guaranteeConsumables[0].itemOrPath.Contains("TRAINING"))
            {
                consumable = true;
            }
        }
        if (reward.guaranteeBoosters.Count == 1)
        {
            booster = true;
            if (reward.guaranteeBoosters[0].itemOrPath.Contains("Training"))
            {
                boost = true;
            }
        }
        if(consumableArena && consumable && booster)
            return boost;
        else
            return false;
    }
    #endregion
    #endregion Validators
}
