/*
 * Records the outcome of a finished match: who won and lost, per-round results with each side's
 * fighter results keyed by fighter id, fame totals, rewards and the MatchSnapshot the fight
 * started from. Attacker and defender map to the snapshot's playerInfo and enemyInfo. Winner or
 * loser info is picked by comparing ids against those two sides. Rewards are kept in saveable form
 * and turned into RewardsRegistry objects lazily, with the loaded copy cached until the saveable
 * form is replaced. Per-fighter results can be read for one round or merged across all rounds for
 * a given user id.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

[Serializable]
public partial class MatchResult
{
    public ReplayManager.ReplayMatchInfo replayInfo;

    /// <summary>
    /// Winner and loser carry only name and id, and the ids are what GetWinnerInfo, GetLoserInfo
    /// and IAmTheWinner compare against.
    /// </summary>
    public UserInfo winner;
    public UserInfo loser;
    public List<RoundResult> roundResults;
    public int totalWinnerFame;
    public int totalLoserFame;
    public MatchSnapshot matchSnapshot;

    /// <summary>
    /// Both saveable registries start out wrapping an empty RewardsRegistry, so the lazy loaders
    /// below have something to load before any rewards are set.
    /// </summary>
    public RewardsRegistry.SaveableRegistry fixedRewardsRegistry = new RewardsRegistry.SaveableRegistry(new RewardsRegistry());
    public RewardsRegistry.SaveableRegistry randomRewardsRegistry = new RewardsRegistry.SaveableRegistry(new RewardsRegistry());

    /// <summary>
    /// Loaded copies of the two saveable registries; null means not loaded yet, and the getters
    /// fill them on first use.
    /// </summary>
    private RewardsRegistry loadedFixedRewardsRegistry;
    private RewardsRegistry loadedRandomRewardsRegistry;

    public bool surrender;
    public bool multiChests;
    public bool simulated;
    public int m_score;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool IAmTheWinner()
    {
        // Compares the local save's user id with the match winner id, so a true result means the
        // local user won the whole match, not any particular round.
        string myUserId = GameFSM.userSaveGame.GetUserInfo().GetUserId(false);
        string winnerId = winner.id;
        return string.Compare(myUserId, winnerId) == 0;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public MatchSnapshot.MatchPlayerInfo GetAttackerInfo()
    {
        return matchSnapshot.playerInfo;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public MatchSnapshot.MatchPlayerInfo GetDefenderInfo()
    {
        return matchSnapshot.enemyInfo;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public MatchSnapshot.MatchPlayerInfo GetWinnerInfo()
    {
        MatchSnapshot.MatchPlayerInfo result = null;
        // Only the player side's id is checked: if it doesn't equal the winner id, enemyInfo is
        // returned without comparing its id.
        if (matchSnapshot.playerInfo.id == winner.id)
            result = matchSnapshot.playerInfo;
        else
            result = matchSnapshot.enemyInfo;

        return result;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public MatchSnapshot.MatchPlayerInfo GetLoserInfo()
    {
        MatchSnapshot.MatchPlayerInfo result = null;
        // Same rule as GetWinnerInfo, keyed on the loser id instead.
        if (matchSnapshot.playerInfo.id == loser.id)
            result = matchSnapshot.playerInfo;
        else
            result = matchSnapshot.enemyInfo;

        return result;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public Dictionary<string, FighterResult> GetAttackerFighterResults(int _roundIndex = 0)
    {
        RoundResult roundResult = GetRoundResult(_roundIndex);
        // The attacker is the snapshot's player side, so the attacker reads the winner
        // dictionaries only when the round winner is that player.
        if(roundResult.winner.id == GetAttackerInfo().id)
            return roundResult.winnerFightersResults;
        return roundResult.loserFighterResults;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public Dictionary<string, FighterResult> GetDefenderFighterResults(int _roundIndex = 0)
    {
        RoundResult roundResult = GetRoundResult(_roundIndex);
        // Mirror of the attacker lookup using enemyInfo's id, so for one round the two methods
        // return opposite dictionaries when the round winner is one of the two sides.
        if (roundResult.winner.id == GetDefenderInfo().id)
            return roundResult.winnerFightersResults;
        return roundResult.loserFighterResults;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void SetFixedsRewards(RewardsRegistry.SaveableRegistry _saveableRewardsRegistry)
    {
        fixedRewardsRegistry = _saveableRewardsRegistry;
        // Dropping the cached registry makes the next GetLoadedFixedRewards call load from the new
        // saveable form instead of returning the old rewards.
        loadedFixedRewardsRegistry = null;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public RewardsRegistry GetLoadedFixedRewards()
    {
        // LoadRegistry runs once; later calls return the same cached instance, so changes made to
        // it persist until SetFixedsRewards resets the cache.
        if (loadedFixedRewardsRegistry == null)
            loadedFixedRewardsRegistry = fixedRewardsRegistry.LoadRegistry();
        return loadedFixedRewardsRegistry;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public RewardsRegistry GetLoadedRandomRewards()
    {
        if (loadedRandomRewardsRegistry == null)
            loadedRandomRewardsRegistry = randomRewardsRegistry.LoadRegistry();
        return loadedRandomRewardsRegistry;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public RoundResult GetRoundResult(int _roundIndex)
    {
        // Indexes past the end are clamped to the last round, e.g. index 5 with 3 rounds reads
        // roundResults[2]; the list must hold at least one round.
        if (_roundIndex >= roundResults.Count)
            _roundIndex = roundResults.Count - 1;
        
        return roundResults[_roundIndex];
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public Dictionary<string, FighterResult> GetMergeRoundsFighterResults(string _userId)
    {
        Dictionary<string, FighterResult> fighterResults = new Dictionary<string, FighterResult>();

        int roundIndex;
        int roundResultsCount = roundResults.Count;
        for (roundIndex = 0; roundIndex < roundResultsCount; roundIndex++)
        {
            RoundResult roundResult = roundResults[roundIndex];
            // The side is chosen per round, so a user who lost round 0 and won round 1 merges
            // loser results from the first and winner results from the second.
            bool win = roundResult.IAmTheWinner(_userId);
            Dictionary<string, FighterResult> results = !win ? roundResult.loserFighterResults : roundResult.winnerFightersResults;
            foreach (KeyValuePair<string, FighterResult> kvp in results)
            {
                if (!fighterResults.ContainsKey(kvp.Key))
                    fighterResults.Add(kvp.Key, new FighterResult { fighterId = kvp.Key });
                fighterResults[kvp.Key].MergeResultFromOtherRound(kvp.Value);
            }
        }

        return fighterResults;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public int GetRoundsWon()
    {
        // Counts every round as won, then subtracts one if the local user lost the last round;
        // e.g. 3 rounds with the last one lost gives 2. Requires at least one round.
        int result = roundResults.Count;
        RoundResult roundResult = roundResults[roundResults.Count-1];
        if (!roundResult.IAmTheWinner(GameFSM.userSaveGame.GetUserInfo().GetUserId(false)))
        {
            result--;
        }
        return result;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void SetReplayInfo(ReplayManager.ReplayMatchInfo _replayInfo)
    {
        replayInfo = _replayInfo;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public ReplayManager.ReplayMatchInfo GetReplayInfo()
    {
        return replayInfo;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool HasReplay()
    {
        return replayInfo != null;
    }

    public class UserInfo
    {
        public string name;
        public string id;

        public UserInfo() { }

        public UserInfo(MatchSnapshot.MatchPlayerInfo _playerInfo)
        {
            name = _playerInfo.name;
            id = _playerInfo.id;
        }
    }

    public class RoundResult
    {
        public int roundIndex;
        public UserInfo winner;
        public UserInfo loser;
        public int winnerFame;
        public int loserFame;
        public Dictionary<string, FighterResult> winnerFightersResults = new Dictionary<string, FighterResult>();
        public Dictionary<string, FighterResult> loserFighterResults = new Dictionary<string, FighterResult>();

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddFighterResults(FighterResult _fighterResult, bool _win)
        {
            Dictionary<string, FighterResult> fighterResult = _win ? winnerFightersResults : loserFighterResults;
            // The first result added for a fighter id is kept; later ones with the same id are
            // ignored rather than replacing it.
            if (!fighterResult.ContainsKey(_fighterResult.fighterId))
                fighterResult.Add(_fighterResult.fighterId, _fighterResult);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IAmTheWinner(string _userId)
        {
            return winner.id == _userId;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public FighterResult GetFighterResult(string _fighterId, int _round, string _userId)
        {
            // The side is picked by whether _userId won this round, and the result is null when
            // that side has no entry for the fighter.
            Dictionary<string, FighterResult> results = winner.id == _userId ? winnerFightersResults : loserFighterResults;
            FighterResult fighterResult = results.ContainsKey(_fighterId) == false ? null : results[_fighterId];
            return fighterResult;
        }
    }

    [Serializable]
    public class FighterResult
    {
        public enum XpGainReason
        {
            Normal,
            PowerDifferenceClamped,
            LevelClamped,
            LevelIncremented
        }

        public string fighterId;

        public FighterResult() { }

        public FighterResult(string _fighterId)
        {
            fighterId = _fighterId;
        }

        public int xp;
        public int level;
        public float currentLevelProgress;
        public float healthProgressDiff;
        public float originalNormalizedHealth;
        public float normalizedHealth;
        public float startingNormalizedHealth;
        public float unboostedHealthNormalized;
        public bool trainingLossRefreshedFeedback;
        public int power;
        public bool isDead;
        public XpGainReason xpGainReason;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void MergeResultFromOtherRound(FighterResult _fighterResult)
        {       
            // Xp accumulates across rounds and level keeps the highest seen, e.g. xp 10 then 15
            // gives 25, and levels 3 then 4 give 4.
            xp += _fighterResult.xp;
            level = Mathf.Max(level, _fighterResult.level);

            // Progress, health and power are overwritten, so after merging they hold the values of
            // the last round merged; startingNormalizedHealth, unboostedHealthNormalized and
            // isDead are not touched by a merge.
            currentLevelProgress = _fighterResult.currentLevelProgress;
            healthProgressDiff = _fighterResult.healthProgressDiff;
            normalizedHealth = _fighterResult.normalizedHealth;
            originalNormalizedHealth = _fighterResult.originalNormalizedHealth;
            // The feedback flag is sticky: once any merged round sets it, it stays true.
            trainingLossRefreshedFeedback |= _fighterResult.trainingLossRefreshedFeedback;
            power = _fighterResult.power;
            
            // LevelClamped also sticks once seen, and other reasons from later rounds never
            // replace the current reason.
            if (_fighterResult.xpGainReason == XpGainReason.LevelClamped)
                xpGainReason = XpGainReason.LevelClamped;
        }
    }
}
