/*
 * Captures what is needed to rebuild or replay a match: the base match reference, seeds, rewards
 * in saveable form, and one MatchPlayerInfo per side holding that side's fighters and per-round
 * placement. Fighter and round data are reached through private helpers that choose playerInfo or
 * enemyInfo by an _isPlayer flag. A round's placement is four parallel lists sharing one index,
 * and round entries must be added with AddNewRoundSnapshot before fighters are placed into them.
 * The base match definition is resolved on demand from a live event, the multiplayer events
 * controller or resources, then cached in the snapshot.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

public class MatchSnapshot
{
    public string idOfMatchResultSummaryIfRevenge;

    public string id;
    public string missionNameKey;
    public string baseMatchName;
    public string originalBaseMatchReference;
    public MatchTypes type;
    public MatchMode mode;
    public MatchDifficulties difficulty;
    public string scene;
    public int totalPower;
    public int lootMetaLevel;    
    public int fixedRewardsLootMetalevel;
    public MatchPlayerInfo playerInfo;
    public MatchPlayerInfo enemyInfo;
    public int fixedSeed;
    public int randomSeed;
    public RewardsRegistry.SaveableRegistry fixedRewardsRegistry;
    public RewardsRegistry.SaveableRegistry liveEventFixedRewardsRegistry;
    public RewardsRegistry.SaveableRegistry randomRewardsRegistry;
    public GFFResourcesCollection[] costs;
    public DateTime date;
    public string matchResultSummaryIdWhenRevenge;
    public string gameVersion;
    public int compatibilityVersion;
    public string liveEventId;
    public int stageIndex;
    public int maxRounds;
    public int trapsIndex;
    public List<ScenarioTrapPreset.TrapConfig> trapsConfis = new List<ScenarioTrapPreset.TrapConfig>();
    public float m_eloModifier;
    /// <summary>
    /// Cache for LoadBaseMatch; being private, it isn't carried by a JSON copy made through Clone,
    /// so the clone resolves the match again.
    /// </summary>
    private BaseMatch match;
    
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void AddFighter(FighterData _fighter, Vector3 _position, Quaternion _rotation, float _scale, int _round, bool _isPlayer = false)
    {
        Dictionary<string, FighterData> fighters = GetFightersCollection(_isPlayer);
        List<RoundSnapshot> roundsSnapshot = GetRoundSnapshotsCollection(_isPlayer);
    
        // Only the first call for an id stores a copy from CreateCopy; later calls reuse that
        // stored fighter and don't refresh its data from _fighter.
        if (!fighters.ContainsKey(_fighter.id))
            fighters.Add(_fighter.id, _fighter.CreateCopy());
    
        FighterData newFighter = fighters[_fighter.id];
        // The round must already exist for this side, or the list indexer throws.
        RoundSnapshot roundSnapshot = roundsSnapshot[_round];
        if(!roundSnapshot.fightersIds.Contains(newFighter.id))
        {
            // fightersIds, positions, rotations and scales are parallel lists, so all four are
            // appended together to keep one shared index per fighter.
            roundSnapshot.fightersIds.Add(newFighter.id);
            roundSnapshot.positions.Add(_position);
            roundSnapshot.rotations.Add(_rotation);
            roundSnapshot.scales.Add(_scale);
        }
        else
        {
            // A fighter already placed in this round keeps its slot and only has its transform
            // overwritten, so one fighter never appears twice in a round.
            int index = roundSnapshot.fightersIds.IndexOf(newFighter.id);
            roundSnapshot.positions[index] = _position;
            roundSnapshot.rotations[index] = _rotation;
            roundSnapshot.scales[index] = _scale;
        }
    }
    
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateFighterPosition(string _fighterId, UnityEngine.Vector3 _position, UnityEngine.Quaternion _rotation, int _round, bool _isPlayer)
    {
        Dictionary<string, FighterData> fighters = GetFightersCollection(_isPlayer);
        List<RoundSnapshot> roundsSnapshot = GetRoundSnapshotsCollection(_isPlayer);
    
        // The fighter id must be present in the side's dictionary, otherwise the indexer throws
        // KeyNotFoundException.
        FighterData newFighter = fighters[_fighterId];
        RoundSnapshot roundSnapshot = roundsSnapshot[_round];
        int index = roundSnapshot.fightersIds.IndexOf(_fighterId);
        // A fighter not placed in this round is left unchanged, and scale is never touched here.
        if (index != -1)
        {
            roundSnapshot.positions[index] = _position;
            roundSnapshot.rotations[index] = _rotation;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void AddTrap(ScenarioTrapPreset.TrapConfig _trapConfig, bool _isPlayer)
    {
        trapsConfis.Add(_trapConfig);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public RewardsRegistry LoadAllFixedRewards()
    {
        // Each call builds a fresh registry from the saveable form with no caching, and returns
        // null when no fixed rewards were stored.
        RewardsRegistry result = fixedRewardsRegistry != null ? fixedRewardsRegistry.LoadRegistry() : null;
        return result;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public RewardsRegistry LoadRandomRewards()
    {
        return randomRewardsRegistry != null ? randomRewardsRegistry.LoadRegistry() : null;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public T LoadBaseMatch<T>() where T:BaseMatch
    {
        // Resolution happens once; a null outcome, such as no current live event, leaves match
        // null so the next call tries again.
        if(match == null)
        {
            if(!string.IsNullOrEmpty(liveEventId))
            {
                SerializableLiveEvent liveEvent = LiveEventManager.Instance.currentEvent;
                if (liveEvent != null)
                    match = liveEvent.GetChainedMatch().GetConfiguredMatch(stageIndex);
            }
            else if(originalBaseMatchReference.Contains(MultiplayerEvent.NAME_SUFFIX_FOR_SERVER_EVENTS))
            {
                // References carrying the server-event suffix are looked up by this snapshot's id
                // rather than by the reference string.
                match = BaseMatch.GetBaseMatchFromMultiplayerEventsController(id);
            }
            else
            {
                match = BaseMatch.LoadBaseMatchFromResources<T>(originalBaseMatchReference);
            }
        }

        // The cast yields null if the cached match isn't a T, even when a match was found.
        return match as T;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public T Clone<T>() where T : MatchSnapshot
    {
        // A Newtonsoft JSON round trip gives a new object graph, so the clone's lists and
        // dictionaries can change without affecting this snapshot; members Newtonsoft skips by
        // default, such as private fields, are not copied.
        string serialized = Newtonsoft.Json.JsonConvert.SerializeObject(this);
        T result = Newtonsoft.Json.JsonConvert.DeserializeObject<T>(serialized);
        return result;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool IsRevenge()
    {
        return !string.IsNullOrEmpty(matchResultSummaryIdWhenRevenge);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool IsPartOfLiveEvent()
    {
        return !string.IsNullOrEmpty(liveEventId);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void ClearFightersAndRounds(bool _isPlayer)
    {
        Dictionary<string, FighterData> fighters = GetFightersCollection(_isPlayer);
        List<RoundSnapshot> roundsSnapshot = GetRoundSnapshotsCollection(_isPlayer);

        if (fighters != null)
            fighters.Clear();
        if (roundsSnapshot == null)
            return;
        // Round entries stay and are only emptied, so round indexes remain valid for AddFighter;
        // CleanInfo, by contrast, removes the rounds themselves.
        for (int i = 0; i < roundsSnapshot.Count; i++)
        {
            RoundSnapshot roundSnapshot = roundsSnapshot[i];

            roundSnapshot.fightersIds.Clear();
            roundSnapshot.positions.Clear();
            roundSnapshot.rotations.Clear();
            roundSnapshot.scales.Clear();
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private Dictionary<string, FighterData> GetFightersCollection(bool _isPlayer)
    {
        Dictionary<string, FighterData> result = null;
        if (_isPlayer && playerInfo != null)
        {
            result = playerInfo.fighters;;
        }
        else if (!_isPlayer && enemyInfo != null)
        {
            result = enemyInfo.fighters;
        }
        // With no info for the requested side, a new empty dictionary is returned that isn't
        // attached to the snapshot.
        if (result == null)
            result = new Dictionary<string, FighterData>();
    
        return result;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void AddNewRoundSnapshot(RoundSnapshot _roundSnapshot, bool _isPlayer)
    {
        List<RoundSnapshot> roundsSnapshot = GetRoundSnapshotsCollection(_isPlayer);
        roundsSnapshot.Add(_roundSnapshot);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public RoundSnapshot GetRoundSnapshot(int _index, bool _isPlayer)
    {
        List<RoundSnapshot> roundsSnapshot = GetRoundSnapshotsCollection(_isPlayer);
        RoundSnapshot result = null;
        // Indexes past the end give null instead of throwing.
        if (_index < roundsSnapshot.Count)
            result = roundsSnapshot[_index];

        return result;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private List<RoundSnapshot> GetRoundSnapshotsCollection(bool _isPlayer)
    {
        List<RoundSnapshot> result = null;
        if (_isPlayer && playerInfo != null)
        {
            result = playerInfo.rounds;;
        }
        else if (!_isPlayer && enemyInfo != null)
        {
            result = enemyInfo.rounds;
        }
        // Same fallback as GetFightersCollection: a missing side yields a new list that is not
        // stored on the snapshot.
        if (result == null)
            result = new List<RoundSnapshot>();

        return result;
    }

    public class MatchPlayerInfo
    {
        public string name;
        public string id;
        public bool isHuman;
        public int cityLevel;
        public int fame;
        public int bestThreeFightersPowerSum;
        public int division;
        public string clanName;
        public string clanBanner;
        public int clanXP;
        public Dictionary<string, FighterData> fighters = new Dictionary<string, FighterData>();
        public List<RoundSnapshot> rounds = new List<RoundSnapshot>();
        public Dictionary<StatType, float> fighterStatBonus;
        public string clanDonationBonusId;
        public ResourceTypes clanDonationResource;
        public int fightersCount;
        public int fightersCountThatCanCombat;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public FighterData GetFighter(string _id)
        {
            FighterData result;
            if (fighters.ContainsKey(_id))
                result = fighters[_id];
            else
                result = null;

            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CleanInfo()
        {
            rounds.Clear();
            fighters.Clear();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ItsMe(UserInfo _userInfo)
        {
            return _userInfo.GetUserId(false) == id;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public float GetStatBonus(StatType _statType)
        {
            float result;
            // A missing bonus map or a stat without an entry gives a bonus of 0.
            if (fighterStatBonus == null || !fighterStatBonus.ContainsKey(_statType))
                result = 0;
            else
                result = fighterStatBonus[_statType];

            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool HasClan()
        {
            return !string.IsNullOrEmpty(clanName);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool HasClanDonationActive()
        {
            return !string.IsNullOrEmpty(clanDonationBonusId);
        }
    }
}

/// <summary>
/// Holds a subset of MatchSnapshot's identifying fields: id, power, loot level, seeds, stage and
/// base match names.
/// </summary>
public class MatchSnapshotSummary
{
    public string id;
    public int totalPower;
    public int lootMetaLevel;
    public int fixedSeed;
    public int randomSeed;
    public int stageIndex;
    public string baseMatchName;
    public string originalBaseMatchReference;
}
