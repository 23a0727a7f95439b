/*
 * Holds the tint reward catalogue and its price table as an editor-created asset. RefreshData
 * loads every TintReward under a Resources path and rebuilds the cached array with non-skin tints
 * first and skin tones last, each group ordered by sorting order. The type filter, random pick and
 * key lookup all read that cached array, so it must be filled first. Tint prices come from one of
 * two field sets, chosen by the live remote customization segment; body part prices have a single
 * set.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


[CreateAssetMenu(menuName = "Managers/Tints Manager", fileName = "TintsManager")]
public class TintsRewardManager : ScriptableObject
{

    /// <summary>
    /// Stays null until RefreshData runs or the inspector fills it; every lookup method reads this
    /// array.
    /// </summary>
    [SerializeField] TintReward[] m_tintRewards = null;
    [SerializeField] string m_path = null;
    [SerializeField] int m_basicCost = 75;
    /// <summary>
    /// Each field ending in B is the price used when the customization segment is neither A nor D.
    /// </summary>
    [SerializeField] int m_basicCostB = 75;
    [SerializeField] int m_mediumCost = 100;
    [SerializeField] int m_mediumCostB = 100;
    [SerializeField] int m_skinCost = 1;
    [SerializeField] int m_skinCostB = 1;
    [SerializeField] int m_premiumCost = 150;
    [SerializeField] int m_premiumCostB = 150;
    [SerializeField] int m_hairCost = 1;
    [SerializeField] int m_beardCost = 1;
    [SerializeField] int m_bodyCost = 100;
    [SerializeField] int m_tattooCost = 1;

    [SerializeField] int m_offerDurationHours = 24;

    public TintReward[] TintsReward => m_tintRewards;

    public int OfferDurationHours => m_offerDurationHours;

    public void RefreshData()
    {
        // If nothing is found at the path, the empty result is kept as it is and the reordering
        // below is skipped.
        m_tintRewards = Resources.LoadAll<TintReward>(m_path);
        if (m_tintRewards.Length > 0)
        {
            List<TintReward> allTints = new List<TintReward>(m_tintRewards.Length);
            List<TintReward> skinTones = new List<TintReward>(m_tintRewards.Length);
            for (int i = 0; i < m_tintRewards.Length; i++)
            {
                if (m_tintRewards[i].TintType != TintType.Skin)
                    allTints.Add(m_tintRewards[i]);
                else
                    skinTones.Add(m_tintRewards[i]);
            }
            // Sorting by the difference puts lower sorting orders first: orders 3 and 1 give 2, so
            // the order-1 tint comes first.
            allTints.Sort((x, y) => x.m_sortingOrder - y.m_sortingOrder);
            skinTones.Sort((x, y) => x.m_sortingOrder - y.m_sortingOrder);
            // Skin tones are appended after the other tints, so a set of Basic, Skin and Premium
            // ends up as Basic, Premium, Skin.
            for (int i = 0; i < skinTones.Count; i++)
                allTints.Add(skinTones[i]);
            m_tintRewards = allTints.ToArray();
        }     
    }

    public TintReward[] GetAllTintsOfType(TintType tintType)
    {
        return System.Array.FindAll(m_tintRewards, x => x.TintType == tintType);
    }

    public TintReward[] GetRandomQuantity(TintType tintType, int quantity)
    {
        List<TintReward> tintsOfType = GetAllTintsOfType(tintType).ToList();
        TintReward[] returnTints = new TintReward[quantity];

        // Each pick removes the chosen tint, so the result has no repeats, and quantity must not
        // exceed the number of tints of that type.
        for(int i = 0; i < quantity; i++)
        {
            // The integer overload of Random.Range excludes its maximum, so the index stays within
            // the shrinking list.
            int l_randomIndex = Random.Range(0, tintsOfType.Count);
            returnTints[i] = tintsOfType[l_randomIndex];
            tintsOfType.Remove(tintsOfType[l_randomIndex]);
        }

        return returnTints;
    }

    public TintReward GetTint(string key)
    {
         // Returns null when no tint has a matching key.
         return System.Array.Find(m_tintRewards, x => x.key == key);
    }

    public int GetCost(TintType type)
    {
        // Segments A and D use the first price set and every other segment uses the B set;
        // unlisted tint types fall back to the medium price.
        if (RemoteSettingsController.Instance.LiveSettings.Customization == SegmentTypes.A || RemoteSettingsController.Instance.LiveSettings.Customization == SegmentTypes.D)
        {
            int cost;
            switch (type)
            {
                case TintType.Basic:
                    cost = m_basicCost;
                    break;
                case TintType.Medium:
                    cost = m_mediumCost;
                    break;
                case TintType.Skin:
                    cost = m_skinCost;
                    break;
                case TintType.Premium:
                    cost = m_premiumCost;
                    break;
                default:
                    cost = m_mediumCost;
                    break;
            }

            return cost;
        }
        else
        {
            int cost;
            switch (type)
            {
                case TintType.Basic:
                    cost = m_basicCostB;
                    break;
                case TintType.Medium:
                    cost = m_mediumCostB;
                    break;
                case TintType.Skin:
                    cost = m_skinCostB;
                    break;
                case TintType.Premium:
                    cost = m_premiumCostB;
                    break;
                default:
                    cost = m_mediumCostB;
                    break;
            }

            return cost;
        }
    }

    /// <summary>
    /// This price does not depend on the segment; the Skin body part uses the body cost, not the
    /// skin tint cost, and unlisted parts fall back to the hair cost.
    /// </summary>
    public int GetCost(BodyPartType type)
    {
        int cost;

        switch (type)
        {
            case BodyPartType.Hair:
                cost = m_hairCost;
                break;
            case BodyPartType.Beard:
                cost = m_beardCost;
                break;
            case BodyPartType.Skin:
                cost = m_bodyCost;
                break;
            case BodyPartType.Tattoo:
                cost = m_tattooCost;
                break;
            default:
                cost = m_hairCost;
                break;
        }

        return cost;
    }
}
