/*
 * Maps fighter visual prefabs to unlock groups and answers which fighters and groups a player can
 * use. unlockContent lists fighters, each with a visual prefab, a group, a fighter type and
 * rarities. unlockGroups holds per-group settings such as the required HQ level, a coming-soon
 * flag and preview stats. Most queries look up a fighter's group through SearchUnlockGroup. They
 * treat it as reachable when the given HQ level meets the group's hqLevel or when GameFSM.gameData
 * reports the group unlocked. UnlockByInApp writes unlocks into gameData. Two pickers choose a
 * locked group whose prerequisite group is already reachable.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class FighterTypeUnlockSO : ScriptableObject
{
    /// <summary>
    /// The first nine members take 0 to 8 from declaration order. NONE is pinned to 99; queries
    /// treat it as "any group" or as "no group".
    /// </summary>
    public enum UnlockGroup
    {
        SS_MALE,
        SS_FEMALE,
        TH_MALE,
        TH_FEMALE,
        TH_DUMB,
        DW_MALE,
        DW_FEMALE,
        SP_MALE,
        SP_FEMALE,
        NONE = 99,
    }

    /// <summary>
    /// Per-group settings. SearchUnlockGroup returns the first entry whose unlockGroup matches, so
    /// any later duplicate is ignored.
    /// </summary>
    public UnlockGroupSerializableContent[] unlockGroups;

	[System.Serializable]
	public partial class SerializableContent
	{
        public string visualPrefab;
        public UnlockGroup unlockGroup;
        public FighterTypes fighterType;
		public Rarity[] rarities;

        public override string ToString()
        {
            // The rarity list gets a trailing space before the closing bracket, so two rarities
            // print as "[A B ]".
            string txt = "[";
            for (int i = 0; i < rarities.Length; i++)
                txt += rarities[i].ToString() + " ";
            txt += "]";

            return string.Format("{0} Type: {1} Rarities: {2}", visualPrefab, fighterType, txt);
        }

        /// <summary>
        /// Linear scan that returns false for an empty rarities array.
        /// </summary>
        public bool ContainsRarity(Rarity _rarity)
        {
            for (int i = 0; i < rarities.Length; i++)
            {
                if (_rarity == rarities[i])
                    return true;
            }
            return false;
        }
    }

    [System.Serializable]
    public class UnlockGroupSerializableContent
    {
        public UnlockGroup unlockGroup;
        /// <summary>
        /// Names the prerequisite group that must be reachable by HQ level or gameData before this
        /// group is offered by SearchNextGroupToBeUnlockeByInApp or RandomGroupToBeUnlockeByInApp.
        /// A group whose prerequisite has no settings entry is never offered.
        /// </summary>
        public UnlockGroup unlockGroupForUnlockByInApp;
        public int hqLevel;
        public Sprite sprite;
        public string pathFullBody;
        public FighterTypes fighterType;
        public bool comingSoon = false;
        public bool giveToUrserWhenAvailable = false;

        /// <summary>
        /// The preview values are limited to 0..1 in the inspector.
        /// </summary>
        [Range(0f, 1f)]
        public float previewLifeStat;
        [Range(0f, 1f)]
        public float previewAgility;
        [Range(0f, 1f)]
        public float previewOffensive;
        [Range(0f, 1f)]
        public float previewDefensive;
        public Sprite bestStatSprite;
        public string bestStatKey;
        public Sprite worstStatSprite;
        public string worstStatKey;
    }

    public SerializableContent[] unlockContent;

    /// <summary>
    /// Returns the first entry whose visualPrefab matches exactly, or null when there is none.
    /// </summary>
    public SerializableContent SearchFighterUnlock(string _visualPrefab)
    {
        SerializableContent s = null;
        int i = 0;
        while( i < unlockContent.Length)
        {
            if( unlockContent[i].visualPrefab == _visualPrefab)
            {
                s = unlockContent[i];
                break;
            }
            i++;
        }
        return s;
    }

    public List<FighterTypes> GetFighterTypesAtHqLevel(int _hqLevel, bool ignoreComingSoonFighters)
    {
        List<FighterTypes> fighter = new List<FighterTypes>();

        for (int i = 0; i < unlockContent.Length; i++)
        {
            // A group without a settings entry yields int.MaxValue, and IsUnlockByInApp is false
            // for it, so such entries are never counted.
            int hq = RequiredHqLevel(unlockContent[i].unlockGroup);

            if(ignoreComingSoonFighters && IsComingSoon(unlockContent[i].unlockGroup))
            {
                continue;
            }

            if ( hq <= _hqLevel || IsUnlockByInApp(unlockContent[i].unlockGroup) )
            {
                // Each type is added once, in the order of its first qualifying entry.
                if (!fighter.Contains(unlockContent[i].fighterType))
                {
                    fighter.Add(unlockContent[i].fighterType);
                }
            }
        }
        return fighter;
    }

    /// <summary>
    /// Takes the lowest hqLevel across all entries of the type. For example, entries in groups at
    /// HQ 3 and 5 give 3. Returns int.MaxValue when no entry has the type or none of its groups has
    /// settings.
    /// </summary>
    public int GetFirstHqLevelForFighterType(FighterTypes _type)
    {
        int min = int.MaxValue;
        for (int i = 0; i < unlockContent.Length; i++)
        {
            if( unlockContent[i].fighterType == _type)
            {
                int hq = RequiredHqLevel(unlockContent[i].unlockGroup);
                min = Mathf.Min(hq, min);
            }
        }
        return min;
    }

    /// <summary>
    /// Filters only on group equality; HQ level, rarity and coming-soon are not checked here.
    /// </summary>
    public List<SerializableContent> GetUnlockedFighters(UnlockGroup _unlockGroup)
    {

        List<SerializableContent> fighters = new List<SerializableContent>();
        for(int i = 0; i < unlockContent.Length; i++)
        {
            if(unlockContent[i].unlockGroup == _unlockGroup)
            {
                fighters.Add(unlockContent[i]);
            }
        }
        return fighters;
    }


    public List<SerializableContent> GetUnlockedFighters(
        int _hqLevel,
        FighterTypes _fighterType,
        Rarity _rarity,
        UnlockGroup _unlockGroupType,
        out bool _exist
        )
    {
        List<SerializableContent> fighters = new List<SerializableContent>();
        _exist = false;

        for (int i = 0; i < unlockContent.Length; i++)
        {
            //HQ level
            int hq = RequiredHqLevel(unlockContent[i].unlockGroup);
            bool levelExist = hq <= _hqLevel;

            //Rarity
            bool hasRarity = _rarity == Rarity.NONE || unlockContent[i].ContainsRarity(_rarity);

            //Unlock Group
            bool unlockGroup = _unlockGroupType == unlockContent[i].unlockGroup || _unlockGroupType == UnlockGroup.NONE;

            //FighterType
            bool type = _fighterType == FighterTypes.ALL || unlockContent[i].fighterType == _fighterType;


            //NOT COMMING
            UnlockGroupSerializableContent unlockGroupSerializable = SearchUnlockGroup(unlockContent[i].unlockGroup);

            // An entry whose group has no settings counts as available here. It still fails the
            // level test unless _hqLevel is int.MaxValue, because RequiredHqLevel returns
            // int.MaxValue for it.
            bool fighterIsAvailable = true;
            if( unlockGroupSerializable!=null)
            {
                fighterIsAvailable = !unlockGroupSerializable.comingSoon;
            }


            //EXIST
            if (levelExist || IsUnlockByInApp(unlockContent[i].unlockGroup))
            {
                if (hasRarity)
                {
                    if (type)
                    {
                        if (unlockGroup)
                        {
                            if (fighterIsAvailable)
                            {

                                fighters.Add(unlockContent[i]);
                            }
                        }
                    }
                }
            }
        }

        // _exist only reports whether at least one entry passed every test.
        _exist = fighters.Count > 0;

        return fighters;
    }

    public Sprite GetSpriteFullBody(UnlockGroupSerializableContent _UnlockGroup)
    {
        // Resources.Load returns null when no Sprite exists at pathFullBody.
        Sprite sprite = Resources.Load<Sprite>(_UnlockGroup.pathFullBody);
        return sprite;
    }

    public UnlockGroupSerializableContent[] GetUnlocksGroups()
    {
        // Returns the serialized array itself, so writes to its elements change the asset's data.
        return unlockGroups;
    }

    public UnlockGroupSerializableContent[] GetUnlocksGroups(int _hqLevel)
    {
        List<UnlockGroupSerializableContent> list = new List<UnlockGroupSerializableContent>();
        for (int i = 0; i < unlockGroups.Length; i++)
        {
            UnlockGroupSerializableContent content = unlockGroups[i];
            // A group is included when the HQ level reaches its hqLevel or when gameData already
            // reports it unlocked. Array order is kept.
            if (_hqLevel >= content.hqLevel || GameFSM.gameData.IsFighterUnlocked(content.unlockGroup))
            {
                list.Add(content);
            }
        }

        return list.ToArray();
    }

    public List<UnlockGroup> GetUnlocksGroups(int _hqLevel, bool list)
    {
        List<UnlockGroup> count = new List<UnlockGroup>();
        for (int i = 0; i < unlockGroups.Length; i++)
        {
            UnlockGroupSerializableContent content = unlockGroups[i];
            // Uses the same rule as the array overload but collects only the group ids.
            if (_hqLevel >= content.hqLevel || GameFSM.gameData.IsFighterUnlocked(content.unlockGroup))
            {
                count.Add(content.unlockGroup);
            }
        }
        return count;
    }


    public int RequiredHqLevel(UnlockGroup _unlockGroup)
    {
        // int.MaxValue is the "not found" value, so any later "hq <= level" test fails for a
        // missing group or for NONE.
        int hq = int.MaxValue;
        UnlockGroupSerializableContent unlockGroup = SearchUnlockGroup(_unlockGroup);

        if (unlockGroup != null)
        {
            hq = unlockGroup.hqLevel;
        }

        return hq;
    }

    public bool IsUnlockByInApp(UnlockGroup _unlockGroup)
    {
        bool unlockByProgress = false;
        UnlockGroupSerializableContent unlockGroup = SearchUnlockGroup(_unlockGroup);

        if (unlockGroup != null)
        {
            // True only when the group has a settings entry and gameData reports it unlocked.
            unlockByProgress = GameFSM.gameData.IsFighterUnlocked(unlockGroup.unlockGroup);
        }

        return unlockByProgress;
    }

    public bool IsComingSoon(UnlockGroup _unlockGroup)
    {
        UnlockGroupSerializableContent unlockGroup = SearchUnlockGroup(_unlockGroup);

        // A missing group counts as not coming soon.
        return unlockGroup != null && unlockGroup.comingSoon;
    }

    public UnlockGroupSerializableContent SearchUnlockGroup(UnlockGroup _unlockGroup)
    {
        UnlockGroupSerializableContent content= null;

        // NONE returns null at once, so it never matches a settings entry even if one is tagged
        // NONE.
        if (_unlockGroup == UnlockGroup.NONE)
            return content;

        for (int i = 0; i < unlockGroups.Length; i++)
        {
            if (unlockGroups[i].unlockGroup == _unlockGroup)
            {
                content = unlockGroups[i];
                break;
            }
        }


        return content;
    }

    public void UnlockByInApp(UnlockGroup _unlockGroup)
    {
        // _unlockGroup must have a settings entry; otherwise the lookup returns null and the next
        // line throws. The group is registered first as unlocked by in-app purchase, then as
        // unlocked.
        UnlockGroupSerializableContent unlockGroup = SearchUnlockGroup(_unlockGroup);
        GameFSM.gameData.RegisterNewFighterUnlockedByInApp(unlockGroup.unlockGroup);
        GameFSM.gameData.RegisterNewFighterUnlocked(unlockGroup.unlockGroup);
    }

    public UnlockGroupSerializableContent SearchNextGroupToBeUnlockeByInApp(int hqLevel)
    {
        UnlockGroupSerializableContent c = null;

        // Finds the locked group with the lowest hqLevel among those whose prerequisite is
        // reachable. The test is strict "<", so on a tie the earlier group in the array wins. For
        // example, eligible groups at HQ 4 then 2 give the HQ 2 group.
        int minHqLevelAllowed = int.MaxValue;
        for (int i = 0; i < unlockGroups.Length; i++)
        {
            UnlockGroupSerializableContent group = unlockGroups[i];
            if (GameFSM.gameData.IsFighterUnlocked(group.unlockGroup))
                continue;
            UnlockGroupSerializableContent requireUnlockGroup = SearchUnlockGroup(group.unlockGroupForUnlockByInApp);

            if (requireUnlockGroup == null)
                continue;

            int groupHq = RequiredHqLevel(group.unlockGroup);
            int requireGroupHq = RequiredHqLevel(requireUnlockGroup.unlockGroup);
            bool requireGroupIsUnlockedByInApp = IsUnlockByInApp(requireUnlockGroup.unlockGroup);
            bool requireGroupIsConditionToUnlock = requireGroupHq <= hqLevel || requireGroupIsUnlockedByInApp;
            if (requireGroupIsConditionToUnlock && groupHq < minHqLevelAllowed)
            {
                minHqLevelAllowed = groupHq;
                c = group;
            }                
        }
        return c;
    }

    public UnlockGroupSerializableContent RandomGroupToBeUnlockeByInApp(int hqLevel, int seed)
    {
        List<UnlockGroupSerializableContent> group = new List<UnlockGroupSerializableContent>();

        // Unlike the method above, this compares the prerequisite's HQ level. A group is added
        // only when it sets a new lower minimum, so the list holds running minima in array order.
        // For example, prerequisites at HQ 5, 3, 4 and 1 add the first, second and fourth groups.
        int minHqLevelAllowed = int.MaxValue;
        for (int i = 0; i < unlockGroups.Length; i++)
        {
            UnlockGroupSerializableContent c = unlockGroups[i];
            if (GameFSM.gameData.IsFighterUnlocked(c.unlockGroup))
                continue;
            UnlockGroupSerializableContent requireUnlockGroup = SearchUnlockGroup(c.unlockGroupForUnlockByInApp);

            if (requireUnlockGroup == null)
                continue;

            int requireGroupHq = RequiredHqLevel(requireUnlockGroup.unlockGroup);
            bool requireGroupIsUnlockedByInApp = IsUnlockByInApp(requireUnlockGroup.unlockGroup);
            bool requireGroupIsConditionToUnlock = requireGroupHq <= hqLevel || requireGroupIsUnlockedByInApp;
            if (requireGroupIsConditionToUnlock && requireGroupHq < minHqLevelAllowed)
            {
                minHqLevelAllowed = requireGroupHq;
                group.Add(c);
            }
        }

        UnlockGroupSerializableContent content = null;
        if (group != null && group.Count > 0)
        {
            // The global Random state is saved before seeding and restored afterwards, so other
            // users of UnityEngine.Random keep their sequence. The same seed and list always give
            // the same pick.
            var state = UnityEngine.Random.state;
            UnityEngine.Random.InitState(seed);
            int index = UnityEngine.Random.Range(0, group.Count);
            content = group[index];

            UnityEngine.Random.state = state;
        }


        return content;
    }


}
