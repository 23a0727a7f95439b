/*
 * Combat mode built from a list of round parameters. Each round's enemy power and loot metalevel
 * scale along a difficulty curve evaluated at the round's position in the sequence. Before a match
 * result is processed, it accumulates fixed rewards for the rounds won. In a chained match the
 * player won, it also adds the stage's extra rewards multiplied by the rounds won, then saves the
 * combined registry into the snapshot.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoundsCombatMode : CombatModeSO
{
    /// <summary>
    /// Both are set in the static constructor: 20 rounds for normalizing infinite mode, and 19 as
    /// the HQ level index passed to GetStage.
    /// </summary>
    static int MAX_ROUNDS_WHEN_INFINITE;
    static int MAX_HQ_LEVEL_INDEX;

    public bool survival;
    public bool infinite;

    public ScenarioTrapPreset[] trapsPresets;
    public RoundParameters[] rounds;
    public CurveScriptableObject difficultyCurve;

    public override void DoCustomOperationsBeforeProccesingMatch(ref MatchResult _result)
    {
        base.DoCustomOperationsBeforeProccesingMatch(ref _result);

        int roundsWon = _result.GetRoundsWon();

        //Get the initial reward
        BaseMatch matchSO = _result.matchSnapshot.LoadBaseMatch<BaseMatch>();
        int totalPower = _result.matchSnapshot.totalPower;
        int fixReward = _result.matchSnapshot.fixedRewardsLootMetalevel;
        // These are the fixed rewards accumulated over the rounds won; they are saved into the
        // snapshot whether or not the match is chained.
        RewardsRegistry target = MatchsFactory.Instance.GetAccumulatedFixedRewardsForRounds(matchSO.GetCombatModeSO<RoundsCombatMode>(), _result.matchSnapshot, totalPower, fixReward, roundsWon);
    
        //Only do the extra changes if we are in a ChainedMatch mode
        if (CombatManager.Instance.IsChainedMatch)
        {
            if (roundsWon > 0 && _result.IAmTheWinner())
            {
                //The changes on the indexes are relative to the previous CHAINED LEVEL - 1 !!! (the highest index < CHAINEDLEVEL), where every CHAINEDLEVELS stage (desert, glacier, forest) basically restart the changes for finding the new indexes
                int lastHqLevelIndex = MAX_HQ_LEVEL_INDEX;
                SerializableChainedMatch.Stage stage = CombatManager.Instance.ChainedMatch.GetStage(_result.matchSnapshot.stageIndex, lastHqLevelIndex);
                RewardsRegistry extraReward = CombatManager.Instance.ChainedMatch.ConvertExtraRewardsInRewardsRegistry(stage);

                if (extraReward != null)
                {
                    List<RewardCollection> allRewardsInOrder = extraReward.GetAllRewardsInOrder();

                    for (int i = 0; i < allRewardsInOrder.Count; i++)
                    {
                        // Each extra reward scales with the rounds won; for example, a quantity of
                        // 5 with 3 rounds won becomes 15.
                        allRewardsInOrder[i].quantity *= roundsWon;
                    }
                }

                target.Merge(extraReward);
            }
        }

        _result.matchSnapshot.fixedRewardsRegistry = new RewardsRegistry.SaveableRegistry(target);
    }

    public RoundParameters GetRound(int _roundIndex)
    {
        RoundParameters round;
        // Indexes past the end reuse the last round, so infinite mode repeats the final
        // parameters; rounds must be non-empty.
        if (_roundIndex < rounds.Length)
        {
            round = rounds[_roundIndex];
        }
        else
        {
            _roundIndex = rounds.Length - 1;
            round = rounds[_roundIndex];
        }
        return round;
    }

    //Used to get the reward for the final round in HQ MATCH
    public bool IsLastRound(int _roundIndex)
    {
        // Infinite mode has no last round.
        if (infinite)
            return false;
        return _roundIndex == (rounds.Length - 1);
    }

    public int GetRoundFinalPower(int _roundIndex, int _basePower)
    {
        int finalPower = 0;

        float variation = MatchsFactory.Instance.GetPowerVariationByPower(_basePower);

        int roundCount = infinite ? MAX_ROUNDS_WHEN_INFINITE : rounds.Length;
        // With a single round the maximum index is 0, so normalizedRound stays 0 and there is no
        // division by zero.
        roundCount -= 1; //Remove 1, because is "Max Index"
        float normalizedRound = 0f;
        if (roundCount != 0)
        {
            // For example, round 5 in infinite mode gives 5/19 ≈ 0.263, while a finite index past
            // the end gives a value above 1.
            normalizedRound = (float)_roundIndex / roundCount;
        }

        float multiplierValue = difficultyCurve.curve.Evaluate(normalizedRound);
        RoundParameters roundParams = GetRound(_roundIndex);

        // diff is the extra power added by the variation; a base of 1000 with variation 1.2 gives
        // 200.
        float diff = _basePower * variation - _basePower;
        float a = 1f;

        // A modifier of 0 means unset, so the multiplier stays 1.
        if (roundParams.powerTweakModifier != 0)
        {
            a = roundParams.powerTweakModifier;
        }

        // For example, with base 1000, diff 200, curve value 0.5 and modifier 1, the result is
        // (1000 + 100) * 1 = 1100, and the cast truncates any fraction.
        finalPower = (int)((_basePower + diff * multiplierValue) * a);

        return finalPower;
    }

    public int GetRoundFinalLootMetalevel(int _roundIndex, int _basePower, int _lootMetaLevel)
    {
        int finalPower = 0;

        int finalRoundPower = GetRoundFinalPower(_roundIndex, _basePower);
        // The loot metalevel scales by the same ratio as the power, using integer math with the
        // multiplication first; for example, 1100 * 50 / 1000 = 55. A _basePower of 0 throws.
        finalPower = finalRoundPower * _lootMetaLevel / _basePower;

        RoundParameters roundParams = GetRound(_roundIndex);

        // The round's flat extra loot is added after scaling, so it is not affected by the ratio.
        finalPower += roundParams.extraLootForFixedRewards;

        return finalPower;
    }

    public int GetRoundsCount(bool _relativeToHq, int _hqLevel)
    {
        int roundsCount = rounds.Length;

        if (_relativeToHq)
        {
            // Relative to HQ, the playable count comes from the consecutive-matches table for this
            // round total and HQ level.
            roundsCount = ConsecutiveMatchesTables.Instance.GetPlayableMatchesCount(rounds.Length, _hqLevel);
        }

        return roundsCount;
    }

    static RoundsCombatMode()
    {
        MAX_ROUNDS_WHEN_INFINITE = 20;
        MAX_HQ_LEVEL_INDEX = 19;
    }

    public ScenarioTrapPreset GetRandomTrapPreset(out int _index)
    {
        ScenarioTrapPreset trapPreset = null;
        _index = -1;

        if (trapsPresets != null && trapsPresets.Length > 0)
        {
            // The integer Random.Range excludes its upper bound; an empty or null pool yields null
            // and -1.
            _index = Random.Range(0, trapsPresets.Length);
            trapPreset = trapsPresets[_index];
        }

        return trapPreset;
    }
}
