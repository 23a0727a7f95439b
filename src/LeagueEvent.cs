/*
 * A league multiplayer event is configured per division, and each division holds a meta-level
 * range, fame thresholds and season configs. The user's division index, read from
 * GameFSM.userSaveGame, selects the DivisionInfo used for loot level, fixed rewards and seasons.
 * Loot and rewards come from the truncated average meta level of the enemy fighters, bounded by
 * that division's range. Matchmaking power scales the best fighters' power by a per-difficulty
 * curve evaluated at fame or player power. Division changes are resolved recursively, so one fame
 * value can cross several divisions.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class LeagueEvent : MultiplayerEvent
{
    private static readonly int MAX_OPPONENT_SEARCH_FOR_HARD_AND_EPIC_DIFFICULTIES = 3;

    public DivisionInfo[] divisions;
    public CostByDifficulty[] costsByDifficulty;
    public RewardCollection[] extraRewardForNormalMultiplayerEvent;
    public RewardCollection[] extraRewardForHardMultiplayerEvent;
    public RewardCollection[] extraRewardForEpicMultiplayerEvent;

    /// <summary>
    /// Indexed by the integer value of MatchDifficulties; a difficulty at or beyond the array
    /// length keeps a multiplier of 1.
    /// </summary>
    public AnimationCurve[] difficultyMultipliers;

    [System.Serializable]
    public class DivisionInfo
    {
        /// <summary>
        /// This range clamps the fixed-reward index, and maxMetaLevel alone caps the loot level.
        /// </summary>
        public int minMetaLevel;
        public int maxMetaLevel;
        public int fameToFallDivision;
        public int fameToAscendDivision;
        public string divisionNameKey;

        public Sprite divisionSmallIcon;
        public MultiplayerEvent.SeasonConfig[] seasonsConfigs;

        public Sprite GetDivisionBigIcon()
        {
            // The small icon is reused as the big icon.
            return divisionSmallIcon;
        }

        /// <summary>
        /// InverseLerp gives 0 at or below the fall threshold and 1 at or above the ascend
        /// threshold. For example, fall 100, ascend 300 and fame 250 give 0.75.
        /// </summary>
        public float GetDivisionProgress(int _fame)
        {
            return Mathf.InverseLerp(fameToFallDivision, fameToAscendDivision, _fame);
        }
    }

    [System.Serializable]
    public class CostByDifficulty
    {
        public MatchDifficulties difficulty;
        public GFFResourcesCollection[] costs;
    }

    public override int GetLootMetalevel(MatchSnapshot _snapshot)
    {
        float averagePlayerEnemyLevels = 0f;

        foreach (KeyValuePair<string, FighterData> enemyFighter in _snapshot.enemyInfo.fighters)
        {
            averagePlayerEnemyLevels += enemyFighter.Value.GetMetaLevel();
        }
        averagePlayerEnemyLevels /= _snapshot.enemyInfo.fighters.Count;
        DivisionInfo currentDivision = GetDivisionInfoAtIndex(GameFSM.userSaveGame.GetUserInfo().GetDivision());

        // The int cast truncates the average: enemy levels 4 and 7 give 5.5, then 5. The result is
        // capped by maxMetaLevel but, unlike the fixed rewards, not raised to minMetaLevel.
        int loot = Mathf.Min((int)averagePlayerEnemyLevels, currentDivision.maxMetaLevel);

        return loot;
    }

    public override int GetTotalPower(MatchDifficulties _difficulty)
    {
        float difficultyMultiplier = 1f;
        float power = 0f;

        // The curve input depends on the leaderboard's main score: fame for SCORE1, player power
        // for SCORE2. Any other value leaves power at 0.
        if (matchmakingLeaderboard.mainScore == MainScore.SCORE1)
        {
            power = GetScore1(matchmakingLeaderboard.leaderboardName);
        }
        else if (matchmakingLeaderboard.mainScore == MainScore.SCORE2)
        {
            power = GetScore2(matchmakingLeaderboard.leaderboardName);
        }

        int d = (int)_difficulty;
        if (d < difficultyMultipliers.Length)
        {
            difficultyMultiplier = difficultyMultipliers[d].Evaluate(power);
        }
        // For example, a best power of 1000 with a multiplier of 1.25 gives 1250; fractions are
        // floored.
        int totalPower = Mathf.FloorToInt(GameFSM.gameData.GetBestFightersPower() * difficultyMultiplier);
        return totalPower;
    }

    public override RewardCollection[] GetFixedRewardsSkippingHardCoinsIfNeeded(MatchSnapshot _snapshot)
    {
        float averagePlayerEnemyLevels = 0f;

        foreach (KeyValuePair<string, FighterData> enemyFighter in _snapshot.enemyInfo.fighters)
        {
            averagePlayerEnemyLevels += enemyFighter.Value.GetMetaLevel();
        }
        averagePlayerEnemyLevels /= _snapshot.enemyInfo.fighters.Count;

        DivisionInfo currentDivision = GetDivisionInfoAtIndex(GameFSM.userSaveGame.GetUserInfo().GetDivision());

        // For example, an average of 12 in a division ranging 5 to 10 gives 10, and a table of 8
        // levels then lowers it to 7.
        int rewardsIndex = Mathf.Clamp((int)averagePlayerEnemyLevels, currentDivision.minMetaLevel, currentDivision.maxMetaLevel);
        if (rewardsIndex >= fixedRewardsTable.levels.Length)
        {
            rewardsIndex = fixedRewardsTable.levels.Length - 1;
        }

        RewardCollection[] fixedRewards = fixedRewardsTable.levels[rewardsIndex].fixedRewards.array;
        RewardCollection[] extraFixedRewards = null;
        // Difficulties other than NORMAL, HARD and EPIC get no extra rewards.
        switch (_snapshot.difficulty)
        {
            case MatchDifficulties.NORMAL:
                {
                    extraFixedRewards = extraRewardForNormalMultiplayerEvent;
                }
                break;

            case MatchDifficulties.HARD:
                {
                    extraFixedRewards = extraRewardForHardMultiplayerEvent;
                }
                break;

            case MatchDifficulties.EPIC:
                {
                    extraFixedRewards = extraRewardForEpicMultiplayerEvent;
                }
                break;
        }

        if (extraFixedRewards != null)
        {
            int previousLength = fixedRewards.Length;
            // Array.Resize copies into a new array when the size grows, so appending extras leaves
            // the table's configured array unchanged.
            Array.Resize(ref fixedRewards, fixedRewards.Length + extraFixedRewards.Length);
            for (int i = 0; i < extraFixedRewards.Length; i++)
            {
                fixedRewards[previousLength + i] = extraFixedRewards[i];
            }
        }

        return fixedRewards;
    }

    public override int GetScore1(string _leaderaboardId, bool _accumulated = false)
    {
        // Fame is returned regardless of the leaderboard id or accumulated flag.
        return GameFSM.userSaveGame.GetUserInfo().GetFame();
    }

    public override int GetScore2(string _leaderaboardId, bool _accumulated = false)
    {
        return GameFSM.userSaveGame.GetUserInfo().GetPlayerPower();
    }

    /// <summary>
    /// True only for HARD and EPIC, matching GetOpponentSearchLimit, which returns -1 for every
    /// other difficulty.
    /// </summary>
    public override bool HasOpponentSearchLimit(MatchDifficulties _matchDifficulty)
    {
        bool limit = false;
        switch (_matchDifficulty)
        {
            case MatchDifficulties.HARD:
            case MatchDifficulties.EPIC:
                {
                    limit = true;
                }
                break;
        }
        return limit;
    }

    public override int GetOpponentSearchLimit(MatchDifficulties _matchDifficulty)
    {
        int limit = -1;

        switch (_matchDifficulty)
        {
            case MatchDifficulties.HARD:
            case MatchDifficulties.EPIC:
                {
                    limit = MAX_OPPONENT_SEARCH_FOR_HARD_AND_EPIC_DIFFICULTIES;
                }
                break;
        }

        return limit;
    }

    public int GetMaxDivisions(bool _startAtOne)
    {
        // True gives the division count, and false gives the last valid index.
        return _startAtOne ? divisions.Length : divisions.Length - 1;
    }

    public DivisionInfo GetDivisionInfoAtIndex(int _division)
    {
        DivisionInfo division = null;

        // An index at or past the count falls back to the last division.
        if (_division >= GetMaxDivisions(true))
        {
            _division = GetMaxDivisions(false);
        }

        division = divisions[_division];

        return division;
    }

    /// <summary>
    /// Moves at most one division per call, then recurses from the new index until the fame no
    /// longer crosses a threshold; clamping at the first and last division stops the recursion. The
    /// out value is the final index, and the returned info is the division the last step left.
    /// </summary>
    public DivisionInfo CheckDivisionChange(int _fame, int _currentDivisionIndex, out int _newDivisionIndex)
    {
        DivisionInfo divInfo = GetDivisionInfoAtIndex(_currentDivisionIndex);
        _newDivisionIndex = _currentDivisionIndex;

        if (_fame <= divInfo.fameToFallDivision)
        {
            _newDivisionIndex = Mathf.Clamp(_currentDivisionIndex - 1, 0, GetMaxDivisions(false));
        }
        else
        {
            if (_fame >= divInfo.fameToAscendDivision)
            {
                // Example with ascend thresholds 100, 200 and 300, fame 250 and start index 0,
                // assuming division 2 falls below 250: the code steps to 1, then to 2, then stays.
                // Out is 2, and divisions[1] is returned.
                _newDivisionIndex = Mathf.Clamp(_currentDivisionIndex + 1, 0, GetMaxDivisions(false));
            }
        }

        DivisionInfo oldDivInfo = divInfo;
        if (_newDivisionIndex != _currentDivisionIndex)
        {
            int steppedIndex = _newDivisionIndex;
            DivisionInfo deeperDivInfo = CheckDivisionChange(_fame, steppedIndex, out _newDivisionIndex);
            if (_newDivisionIndex != steppedIndex)
            {
                oldDivInfo = deeperDivInfo;
            }
        }

        return oldDivInfo;
    }

    public int GetDivisionBasedOnFame(int _fame)
    {
        // Counts the leading divisions whose ascend threshold the fame meets and stops at the
        // first miss. With thresholds 100, 200 and 300, fame 250 gives 2. If every threshold is
        // met, the result equals the division count, which GetDivisionInfoAtIndex clamps.
        int divInfo = 0;
        foreach (DivisionInfo info in divisions)
        {
            if (_fame >= info.fameToAscendDivision)
            {
                ++divInfo;
            }
            else
            {
                break;
            }
        }

        return divInfo;
    }

    public override SeasonConfig GetCurrentSeasonConfig(UserInfo _user, DateTime _dateFromServer)
    {
        var index = _user.GetDivision();

        DivisionInfo divisionInfo = GetDivisionInfoAtIndex(index);
        SeasonConfig seasonConfig = null;

        // Get the matching season depending on current date
        var seasonIndex = GetCurrentSeasonConfigIndex(_user, _dateFromServer);
        // A season index past this division's configs uses its last season.
        if (seasonIndex >= divisionInfo.seasonsConfigs.Length)
        {
            seasonIndex = divisionInfo.seasonsConfigs.Length - 1;
        }
        seasonConfig = divisionInfo.seasonsConfigs[seasonIndex];

        return seasonConfig;
    }

    public override int GetMaxSeasons(UserInfo _user)
    {
        var index = _user.GetDivision();

        DivisionInfo divisionInfo = GetDivisionInfoAtIndex(index);
        return divisionInfo.seasonsConfigs.Length;
    }

    private GFFResourcesCollection[] GetCostsByDifficulty(MatchDifficulties _difficulty)
    {
        GFFResourcesCollection[] costs = null;

        // Get the costs configured for the difficulty
        for (int i = 0; i < costsByDifficulty.Length; i++)
        {
            // The loop has no break, so the last entry matching the difficulty wins; the result is
            // null if none match.
            if (_difficulty == costsByDifficulty[i].difficulty)
            {
                costs = costsByDifficulty[i].costs;
            }
        }

        return costs;
    }

    public override GFFResourcesCollection[] GetCosts(MatchDifficulties _difficulty)
    {
        GFFResourcesCollection[] costs = null;
        // NORMAL uses the base event's costs, while other difficulties use costsByDifficulty.
        if (_difficulty == MatchDifficulties.NORMAL)
        {
            costs = base.GetCosts(_difficulty);
        }
        else
        {
            costs = GetCostsByDifficulty(_difficulty);
        }

        // If no cost is configured, the match costs 1 gold.
        if (costs == null)
        {
            costs = new GFFResourcesCollection[] { new GFFResourcesCollection(ResourceTypes.GOLD, 1) };
        }

        return costs;
    }
}
