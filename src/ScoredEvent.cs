/*
 * A multiplayer event scored from each match. When a match ends, it adds a score based on
 * remaining health to the event's saved data and counts a win or a loss. Score1 reads that saved
 * score, or the player's fame for the matchmaking leaderboard, and Score2 is the player's level.
 * Fixed rewards are picked by the enemies' average meta level, capped to the size of the table.
 */
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

using Reborn;

public class ScoredEvent : MultiplayerEvent
{

    
    /// <summary>
    /// This is the base unit: with normalized health from 0 to 1, a loss scores 0 to 100 and a win
    /// scores 100 to 200.
    /// </summary>
    private static float SCORE_QUANTITY = 100f;

    /// <summary>
    /// Has score1 to accumulate each battle and also score1 to say it's current rank in battle.
    /// Update those when battle ends.
    /// </summary>
    public override void DoSavegameOperationsWhenMatchEnds(MatchResult _result)
    {
        string _name = GetName();

        MultiplayerEventData _data = GameFSM.gameData.SearchMultiplayerEvent(_name);
        // With no saved data for this event, nothing is recorded and the base end-of-match
        // operations are skipped too.
        if (_data == null)
            return;
     
        int score = CalculateMatchScore(_result);

        //Battle score
        _data.RegisterScore1(score);
        if (_result.IAmTheWinner())
            _data.IncreaseWins();
        else
            _data.IncreaseLosses();

        base.DoSavegameOperationsWhenMatchEnds(_result);
    }

    /// <summary>
    /// Main score calculation
    /// </summary>
    public int CalculateMatchScore(MatchResult _result)
    {

        float healthAverage;
        int score = 0;
        // Only round 0 is read, and health is averaged over the winning side's fighters.
        var round = _result.GetRoundResult(0);
        healthAverage = 0;

        //Calculate average remaining health among all fighters
        var winnerFighterResult = round.winnerFightersResults;
        foreach (KeyValuePair<string, MatchResult.FighterResult> _playerResult in winnerFighterResult) {
            healthAverage += _playerResult.Value.normalizedHealth;
        }
        healthAverage /= winnerFighterResult.Count;

        // For example, if the winners average 0.3 health, a loss scores round(0.7*100)=70 and a
        // win scores round(0.3*100+100)=130.
        if (!_result.IAmTheWinner())
        {
            score = Mathf.RoundToInt((1f - healthAverage) * SCORE_QUANTITY);
        }
        else
        {
            score = Mathf.RoundToInt(healthAverage * SCORE_QUANTITY + SCORE_QUANTITY);
        }

        return score;
    }

    public override int GetScore1(string _leaderaboardId, bool _accumulated)
    {
        int score = 0;
        
        //Return this player fame if leaderboard to get is from another player
        if (_leaderaboardId == matchmakingLeaderboard.leaderboardName) {

            score = GameFSM.userSaveGame.GetUserInfo().GetFame(false);
            return score;
        }

        //Otherwise normal code
        string _name = GetName();
        MultiplayerEventData _data = GameFSM.gameData.SearchMultiplayerEvent(_name);
        if (_data == null)
            return 0;
        score = _data.GetScore1(_accumulated);

        return score;
    }

    public override int GetScore2(string _leaderaboardId, bool _accumulated)
    {
        int score = 0;

        score = GameFSM.userSaveGame.GetUserInfo().GetLevel(false);

        return score;
    }

    public override RewardCollection[] GetFixedRewardsSkippingHardCoinsIfNeeded(MatchSnapshot _snapshot)
    {
        int level = GetLootMetalevel(_snapshot);
        // Levels past the table reuse the last entry. For example, level 7 with 5 levels uses
        // index 4.
        if (level >= fixedRewardsTable.levels.Length)
        {
            level = fixedRewardsTable.levels.Length - 1;
        }

        RewardCollection[] fixedRewards = fixedRewardsTable.levels[level].fixedRewards.array;

        return fixedRewards;
    }

    public override int GetLootMetalevel(MatchSnapshot _snapshot)
    {
        float metaLevel = 0;
        foreach (var _character in _snapshot.enemyInfo.fighters)
        {
            metaLevel += _character.Value.GetMetaLevel(false);
        }

        // The int cast truncates, so meta levels 3 and 4 average 3.5 and give level 3; a negative
        // result becomes 0.
        metaLevel /= _snapshot.enemyInfo.fighters.Count;
        if ((int)metaLevel < 0)
        {
            metaLevel = 0;
        }

        return (int)metaLevel;
    }
}
