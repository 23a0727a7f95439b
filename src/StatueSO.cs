/*
 * Base statue reward asset: applying it adds the statue to game data once per unit of reward
 * quantity. CalculateMinMax finds which player ranks can drop at a given HQ level. It then builds
 * throwaway fighter stats at the lowest rank with minRarity and at the highest rank with
 * maxRarity, for each class available at the player's current HQ, to get a range per stat. Costs
 * are picked from the costs list by HQ level, or by the rank for new fighters when equipedStatue
 * is set. GetUnlockGroupContent returns the first unlock group the player should receive, and
 * subclasses override it.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;

public class StatueSO : RewardSO
{
    public string id;
    public string descriptionKey;
    /// <summary>
    /// Indexed by HQ level minus one and clamped to the last entry; for example, HQ 3 with five
    /// entries uses costs[2], and HQ 7 uses costs[4].
    /// </summary>
    public List<GFFResourcesCollection> costs = new List<GFFResourcesCollection>();
    public Rarity minRarity;
    public Rarity maxRarity;
    public Rarity rewardRarity;
    public List<FighterTypes> availableTypes;
    public string gladiatorLevelItemsPath;

    public string stadisticsImprovent;

    public bool equipedStatue = false;

    /// <summary>
    /// Both bounds start at 0, which CalculateMinMax relies on when it seeds and compares them.
    /// </summary>
    public class MinMaxStats
    {
        public int min = 0;
        public int max = 0;
    }

    public FighterStatueEquipmentOptions equipmentOptions;

    public static GameObject LoadStatue(string _id)
    {
        GameObject obj = Resources.Load<GameObject>("Fighter_Statues/" + _id);
        return obj;
    }

    public GameObject InstantiateModel()
    {
        return GameObject.Instantiate(LoadStatue(id));
    }

    public Dictionary<string, MinMaxStats> CalculateMinMax(int _hqLevel)
    {
        // Loaded with a 1-based suffix (path "X" gives "X1", "X2", and so on), so array index i
        // stands for rank i counted from 0.
        VariableLootItem[] m_gladiatorlevelItems = new VariableLootItem[FighterManager.MAX_RANKS_PLAYER];
        for (int i = 0; i < FighterManager.MAX_RANKS_PLAYER; i++)
        {
            m_gladiatorlevelItems[i] = Resources.Load<VariableLootItem>(gladiatorLevelItemsPath + (i + 1));
        }

        MinMaxStats rankMinMax = new MinMaxStats();
        bool rankFound = false;
        for (int i = 0; i < m_gladiatorlevelItems.Length; i++)
        {
            // chances is indexed directly by _hqLevel, so each loaded table needs an entry for
            // that level.
            if (m_gladiatorlevelItems[i].chances[_hqLevel] > 0f)
            {
                // The first matching rank is taken as is, because the initial 0 would otherwise
                // always win the Min. Max can start from 0 since ranks are never negative. If
                // ranks 2 and 4 can drop, the result is min 2 and max 4; if none can, both stay 0.
                rankMinMax.min = rankFound ? Mathf.Min(rankMinMax.min, i) : i;
                rankMinMax.max = Mathf.Max(rankMinMax.max, i);
                rankFound = true;
            }
        }

        List<FighterTypes> classesAvailables = GetClassesAvailables();
        Dictionary<string, MinMaxStats> minMaxStats = new Dictionary<string, MinMaxStats>();
        // "RANK" shares the dictionary with the stat entries, which are keyed by StatType names.
        minMaxStats.Add("RANK", rankMinMax);

        for (int i = 0; i < classesAvailables.Count; i++)
        {
            // Each class gets its own instance of its stats prefab; it is reset for both passes
            // and destroyed at the end of the iteration.
            FighterStatsMonobehaviourWrapper fighterStatsWrapper = GameObject.Instantiate(FighterManager.Instance.GetFighterStats(classesAvailables[i])).GetComponent<FighterStatsMonobehaviourWrapper>();
            
            //Min stats
            FighterManager.Instance.InitializeFighterStats(fighterStatsWrapper.fighterStats, rankMinMax.min * FighterManager.LEVELS_PER_RANK, minRarity, 0f, false, 0, false);
            // Stats were just initialized at level rankMinMax.min * LEVELS_PER_RANK with
            // minRarity; for example, min rank 2 with 10 levels per rank gives level 20. The loop
            // casts 0 to Count-1 to StatType, so it covers the enum only when its values run
            // contiguously from 0.
            for (int j = 0; j < Enum.GetValues(typeof(StatType)).Length; j++)
            {
                // The first class seeds each stat's min, and later classes can only lower it,
                // giving the minimum across all classes.
                if (minMaxStats.ContainsKey(((StatType)j).ToString()))
                {
                    minMaxStats[((StatType)j).ToString()].min = Mathf.Min(minMaxStats[((StatType)j).ToString()].min, fighterStatsWrapper.fighterStats.GetStat((StatType)j).GetTotalIntValue());
                }
                else
                {
                    // max stays 0 here until the max pass below fills it.
                    MinMaxStats statMinMax = new MinMaxStats();
                    statMinMax.min = fighterStatsWrapper.fighterStats.GetStat((StatType)j).GetTotalIntValue();
                    minMaxStats.Add(((StatType)j).ToString(), statMinMax);
                }
            }

            //Max stats
            FighterManager.Instance.InitializeFighterStats(fighterStatsWrapper.fighterStats, rankMinMax.max * FighterManager.LEVELS_PER_RANK, maxRarity, 0f, false, 0, false);
            // Only keys created in the min pass are updated. Because max starts at 0, the result
            // is the highest value across classes, floored at 0.
            for (int j = 0; j < Enum.GetValues(typeof(StatType)).Length; j++)
            {
                if (minMaxStats.ContainsKey(((StatType)j).ToString()))
                {
                    minMaxStats[((StatType)j).ToString()].max = Mathf.Max(minMaxStats[((StatType)j).ToString()].max, fighterStatsWrapper.fighterStats.GetStat((StatType)j).GetTotalIntValue());
                }
            }

            GameObject.Destroy(fighterStatsWrapper.gameObject);
        }

        return minMaxStats;
    }

    private List<FighterTypes> GetClassesAvailables()
    {
        List<FighterTypes> classesAvailables = new List<FighterTypes>();
        // An empty list, or one containing ALL, expands to every FighterTypes value by casting 0
        // to Count-1; ALL itself is removed right after.
        if (availableTypes.Count == 0 || availableTypes.Contains(FighterTypes.ALL))
        {
            for (int i = 0; i < Enum.GetValues(typeof(FighterTypes)).Length; i++)
            {
                classesAvailables.Add((FighterTypes)i);
            }
        }
        else
        {
            classesAvailables.AddRange(availableTypes);
        }
        classesAvailables.Remove(FighterTypes.ALL);
        // This uses the player's current HQ level, not the level passed to CalculateMinMax. Each
        // of the four checked types is dropped while the HQ is below its unlock level, and any
        // other type is kept.
        int playerHqLevel = CityManager.GetHqLevel();
        //Check two-handed type
        if (classesAvailables.Contains(FighterTypes.TWO_HANDED))
        {
            int fighterHqUnlockLevel = FighterManager.Instance.GetFighterHqUnlockLevel(FighterTypes.TWO_HANDED);
            if (playerHqLevel < fighterHqUnlockLevel)
            {
                classesAvailables.Remove(FighterTypes.TWO_HANDED);
            }
        }
        //Check spear type
        if (classesAvailables.Contains(FighterTypes.SPEAR))
        {
            int fighterHqUnlockLevel = FighterManager.Instance.GetFighterHqUnlockLevel(FighterTypes.SPEAR);
            if (playerHqLevel < fighterHqUnlockLevel)
            {
                classesAvailables.Remove(FighterTypes.SPEAR);
            }
        }
        //Check sword-shield type
        if (classesAvailables.Contains(FighterTypes.SWORD_SHIELD))
        {
            int fighterHqUnlockLevel = FighterManager.Instance.GetFighterHqUnlockLevel(FighterTypes.SWORD_SHIELD);
            if (playerHqLevel < fighterHqUnlockLevel)
            {
                classesAvailables.Remove(FighterTypes.SWORD_SHIELD);
            }
        }
        //Check dual-weapon type
        if (classesAvailables.Contains(FighterTypes.DUAL_WEAPON))
        {
            int fighterHqUnlockLevel = FighterManager.Instance.GetFighterHqUnlockLevel(FighterTypes.DUAL_WEAPON);
            if (playerHqLevel < fighterHqUnlockLevel)
            {
                classesAvailables.Remove(FighterTypes.DUAL_WEAPON);
            }
        }
        return classesAvailables;
    }

    /// <summary>
    /// Get the gem cost for this statue, depending on the current hq level.
    /// </summary>
    /// <returns>The current cost.</returns>
    public GFFResourcesCollection GetCurrentCost()
    {
        GFFResourcesCollection cost = null;

        if (!equipedStatue)
        {
            int currentLevel = CityManager.GetHqLevel() - 1;

            if (currentLevel >= costs.Count)
            {
                cost = costs[costs.Count - 1];
            }
            else
            {
                cost = costs[currentLevel];
            }
        }
        else
        {
            // An equipped statue always costs hard currency: the quantity is taken from the entry
            // at the new-fighter rank, and the entry's own resource type is not used.
            return GetEquipedGladiatorCost();
        }
        return cost;
    }

    public GFFResourcesCollection GetEquipedGladiatorCost()
    {
        int currentLevel = FighterManager.Instance.GetFighterRankForNewFighters(equipedStatue);

        if (currentLevel >= costs.Count)
        {
            // Ranks past the end of the list reuse the last cost entry.
            currentLevel = costs.Count - 1;
        }
        int cost = costs[currentLevel].quantity;
        GFFResourcesCollection gemsCost = new GFFResourcesCollection(ResourceTypes.HARD_COIN, cost);

        return gemsCost;
    }

    public virtual FighterTypeUnlockSO.UnlockGroupSerializableContent GetUnlockGroupContent(int hqLevel)
    {
        FighterTypeUnlockSO fighterTypeData = FighterManager.Instance.fighterTypeUnlockTable;
        FighterTypeUnlockSO.UnlockGroupSerializableContent result = null;


        FighterTypeUnlockSO.UnlockGroupSerializableContent[] unlocks = fighterTypeData.GetUnlocksGroups(hqLevel);
        for (int i = 0; i < unlocks.Length; i++)
        {
            FighterTypeUnlockSO.UnlockGroupSerializableContent unlock = unlocks[i];

            // Groups marked comingSoon are skipped. While an in-app fighter unlock is pending,
            // only a group unlocked by in-app qualifies; otherwise the first group marked to be
            // given when available that the player lacks is taken. The first match in table order
            // wins, and null means none matched.
            if (!unlock.comingSoon)
            {
                if (GameFSM.gameData.ThereIsNewFighterTypeUnlockByInApp())
                {
                    if (GameFSM.gameData.IsThisFigtherUnlockByInApp(unlock.unlockGroup))
                    {
                        result = unlock;
                        return result;
                    }
                }
                else
                {
                    if (unlock.giveToUrserWhenAvailable && !GameFSM.gameData.IsFighterUnlocked(unlock.unlockGroup))
                    {
                        result = unlock;
                        return result;
                    }
                }
            }
        }

        return result;
    }

    public override void ApplyReward(RewardCollection _reward, string _context, bool _isSavings = false)
    {
        int applyCount = 0;
        // One statue is added per unit of quantity, so zero or a negative quantity adds none.
        while (applyCount < _reward.quantity)
        {
            GameFSM.gameData.AddStatue(this);
            applyCount++;
        }
    }

    /// <summary>
    /// Returns the resource path.
    /// </summary>
    /// <returns>The resource path.</returns>
    public override string GetResourcesPath()
    {
        // Built from the asset's name, not from the id field.
        return "Statues/" + this.name;
    }

    public override string CanApplyReward(RewardCollection _reward, bool _force)
    {
        // A plain statue never blocks its reward; null signals no error, as in the subclasses.
        return null;
    }

    /// <summary>
    /// Returns the AudioClip of this reward.
    /// </summary>
    /// <returns>The AudioClip of this reward.</returns>
    public override AudioClip GetAudioClip()
    {
        return null;
    }

}
