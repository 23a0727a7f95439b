/*
 * Match used for random and challenge fights, whose enemy power is obtained from MatchsFactory
 * instead of a per-difficulty array. GetTotalPower stores the multiplier it gets back in a field,
 * and GetLootMetalevel reads that field. Power must therefore be computed before loot; until then
 * the multiplier is 0. A won challenge is recorded in progress, and a loss clears the snapshot's
 * fighter and reward data before exit.
 */
using System;
using UnityEngine;

public class ChallengeMatch : BaseMatch
{
    public bool isAChallenge;

    /// <summary>
    /// Each call appends a fresh GUID, so repeated calls return different names. Random mode uses
    /// the enemies preset name, or "NoEnemiesPreset" when no preset is set.
    /// </summary>
    public override string GetName ()
	{
		if(mode == MatchMode.RANDOM)
		{
			RandomCombatMode vCombatMode = GetCombatModeSO<RandomCombatMode>();
			string vEnemyLevelPreset = vCombatMode.enemiesPreset ? vCombatMode.enemiesPreset.name : "NoEnemiesPreset";
			string vMatchMode = "Random";
			string vResult = string.Format("RandomMatch_{0}_{1}_{2}", vEnemyLevelPreset, vMatchMode, Guid.NewGuid().ToString());
			return vResult;
		}
		else if (mode == MatchMode.ROUNDS)
		{
			RoundsCombatMode vCombatMode = GetCombatModeSO<RoundsCombatMode>();
			string vResult = string.Format("RandomMatch_{0}_{1}_{2}", name, vCombatMode.name, Guid.NewGuid().ToString());
			return vResult;
		}
		else
		{
			CombatModeSO vCombatMode = GetCombatModeSO<CombatModeSO>();
			string vResult = string.Format("RandomMatch_{0}_{1}_{2}", name, vCombatMode.name, Guid.NewGuid().ToString());
			return vResult;
		}
	}

    public override string GetResourcesFolder ()
	{
		string vResult = string.Format("Matches/RandomMatches/{0}", name);
		return vResult;
	}

	public override void DoSavegameOperationsWhenMatchEnds (MatchResult _result)
	{
		base.DoSavegameOperationsWhenMatchEnds (_result);

		// Only a won match flagged as a challenge touches progress. Its snapshot id is queued for
		// later removal, and the win is counted under its difficulty.
		if (_result.IAmTheWinner () && isAChallenge) 
		{
			GameFSM.gameData.progress.SetPendingChallengeIdToRemoveItLater (_result.matchSnapshot.id);
			GameFSM.gameData.progress.IncreaseChallengesWon (_result.matchSnapshot.difficulty);
		}
	}

	public override void DoSaveGameOperationsBeforeExit(MatchResult _result)
    {
        if (_result != null)
	    {
		    // After a loss, both fighter infos are cleaned and the random rewards registry is
		    // replaced with an empty one.
		    if (!_result.IAmTheWinner())
		    {
			    _result.matchSnapshot.enemyInfo.CleanInfo();
			    _result.matchSnapshot.playerInfo.CleanInfo();
			    _result.matchSnapshot.randomRewardsRegistry = new RewardsRegistry.SaveableRegistry();
		    }
		}
	}

    public override bool IsAlreadyPlayed(MatchDifficulties _difficulty)
    {
	    return false;
    }

    /// <summary>
    /// Written only as the out value of GetTotalPower; like any float field, it starts at 0.
    /// </summary>
    private float tempDifficultyMultiplier;
    public override int GetTotalPower(MatchDifficulties _difficulty)
    {
	    int vResult = MatchsFactory.Instance.GetCombatPowerBasedOnUserFighters(useDifficultyBalance, difficultyBalance, _difficulty, out tempDifficultyMultiplier);
	    return vResult;
    }

    public override int GetLootMetalevel(MatchSnapshot _snapshot)
    {
	    int vResult = MatchsFactory.Instance.GetCombatLootMetalevelBasedOnUserFighters(tempDifficultyMultiplier);
	    return vResult;
    }
}
