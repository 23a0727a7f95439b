/*
 * Turns a clan-war capture point into a single-arena multiplayer event, then settles the match
 * with the clan-war server. SetClanWarCapturePoint must run first: it stores the point that the
 * reward, score and power methods read and builds the one season config they use. When a match
 * ends, a clan player's win adds capped resources, XP and fame to the local war data. Every clan
 * player's match score is then posted, and the point is refreshed from the server's reply. The won
 * reward is also appended to the fixed rewards and later taken back from the player's own
 * resources on exit.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ClanWarMultiplayerEvent : MultiplayerEvent
{
	public ClanWarsCapturePoint clanWarCapturePoint;
	public LeagueEvent leagueEvent;

	public void SetClanWarCapturePoint(ClanWarsCapturePoint _clanWarCapturePoint)
	{
		// Stored before the clan check, so the other methods can read the point even for players
		// without a clan.
		clanWarCapturePoint = _clanWarCapturePoint;
		
		if (Clan.HasClan)
		{
			string clanId = Clan.Current.teamId;
			int capturePointIndex = clanWarCapturePoint.index;
			GFFOnlineManager.Instance.ClanWarsAttackStarted(clanId, capturePointIndex, null);
		}
		
		// Class restrictions, difficulty, arena and trap preset all come from MyTeamOptions and
		// the point, so every field the event reads is replaced here.
		fighterClassRestrictions = _clanWarCapturePoint.MyTeamOptions.classRestrictions;
		difficultyBalance = clanWarCapturePoint.MyTeamOptions.difficulty;
		SeasonConfig seasonConfig = new SeasonConfig();
		seasonConfig.levelName = _clanWarCapturePoint.arenaName;
		seasonConfig.trapPreset = _clanWarCapturePoint.trapPreset;
		// One config only, which is why GetCurrentSeasonConfigIndex always returns 0.
		seasonsConfigs = new SeasonConfig[] { seasonConfig };
	}

	public override void DoSavegameOperationsWhenMatchEnds(MatchResult _result)
	{
		// Runs before the clan check, so candidates are reset even when the method returns early.
		GameFSM.Instance.multiplayerCombatHandshakeState.ResetCandidates(true);

		if(Clan.HasClan == false)
		{
			return;
		}

		ClanWarsData clanWarData = ClanWarsManager.Instance.GetClanWarData();
		int woodToAdd = 0;
		int silverToAdd = 0;
		int goldToAdd = 0;
		
		// Resources, XP and fame are only banked while the war is running or its results are being
		// calculated.
		if(_result.IAmTheWinner() && (clanWarData.clanWarState == ClanWarState.InWar || clanWarData.clanWarState == ClanWarState.CalculateWarResults))
		{
			RewardCollection reward = clanWarCapturePoint.MyTeamOptions.reward;
			ResourceTypes resourceType = (reward.rewardType as ResourceReward).resourceType;

			int maxResourceToEarn = ClanWarsManager.Instance.GetMaxWinningResources(resourceType);
			int wonQuantity = reward.quantity;
			int storedQuantity = clanWarData.GetWinningResources(resourceType);
			int quantityToEarn = wonQuantity;
			
			// Caps the war total per resource; with max 100, stored 90 and won 20, only 10 is
			// added, and with stored 100 nothing is.
			if( storedQuantity + wonQuantity <= maxResourceToEarn )
			{
				clanWarData.AddWinningResources(resourceType, quantityToEarn);					
			}
			else if(maxResourceToEarn - storedQuantity > 0)
			{
				quantityToEarn = maxResourceToEarn - storedQuantity;
				
				clanWarData.AddWinningResources(resourceType, quantityToEarn);
			}
			else
			{
				quantityToEarn = 0;
			}
			
			// Only the reward's own resource gets a non-zero amount; types other than wood, silver
			// and gold leave all three at 0.
			if(quantityToEarn > 0)
			{
				ResourceTypes resourceToCheck = resourceType;
				
				switch(resourceToCheck)
				{
					case ResourceTypes.TOKEN_MULTIPLAYER_WOOD:
						woodToAdd = quantityToEarn;
						break;
					case ResourceTypes.TOKEN_MULTIPLAYER_SILVER:
						silverToAdd = quantityToEarn;
						break;
					case ResourceTypes.TOKEN_MULTIPLAYER_GOLD:
						 goldToAdd = quantityToEarn;
						break;
				}
			}
			
			clanWarData.AddWinningXP(GetClanXpReward());
			clanWarData.AddWinningFame(GetClanFameReward());
		}
					
		// Reached on a loss too, so a score of 0 is still posted for the arena.
		string myTeamId = Clan.Current.teamId;
		int pointsToAdd = CalculateMatchScore(_result);
		int arenaIndex = clanWarCapturePoint.index;

		// The callback captures arenaIndex and pointsToAdd, and changes local data only when the
		// server reports success.
		GFFOnlineManager.Instance.ClanWarsPostAttackResult(myTeamId, pointsToAdd, arenaIndex, woodToAdd, silverToAdd, goldToAdd, delegate(int score, DateTime nextAttack, bool wasClamped, bool success)
		{
			if (success)
			{
				ClanWarsData latestClanWarData = ClanWarsManager.Instance.GetClanWarData();
				latestClanWarData.serverDetails.extraData.arenas[arenaIndex].score = score;
				latestClanWarData.serverDetails.extraData.arenas[arenaIndex].nextAttack = nextAttack;
				
				ClanWarsCapturePoint capturePoint = ClanWarsManager.Instance.ClanWarGraph.GetCapturePoint(arenaIndex);
				capturePoint.UpdateScore(score);
				capturePoint.UpdateCooldown(nextAttack);
				capturePoint.SetupUserLatestScore(pointsToAdd);
			}
		});

		// Skipped for players without a clan because of the early return above.
		GameFSM.gameData.AddPlayerToLastFightList(GetName(), _result.GetDefenderInfo().id, TimeManager.Instance.GetServerTime());
	}

	public override void DoSaveGameOperationsBeforeExit(MatchResult _result)
	{
		base.DoSaveGameOperationsBeforeExit(_result);

		// The same reward that GetFixedRewardsSkippingHardCoinsIfNeeded appends is removed from
		// the player's resources here through TrySubstract, with no callback.
		if(_result.IAmTheWinner())
		{
			RewardCollection reward = clanWarCapturePoint.MyTeamOptions.reward;
			ResourceTypes resourceType = (reward.rewardType as ResourceReward).resourceType;
			int quantity = reward.quantity;
			GFFResourcesCollection collection = new GFFResourcesCollection(resourceType, quantity);

			GFFResourcesManager.Instance.TrySubstract(collection, null);
		}
	}
	
	public override RewardCollection[] GetFixedRewardsSkippingHardCoinsIfNeeded(MatchSnapshot _snapshot)
	{
		RewardCollection[] result = null;
		float enemyMetalevel = 0;
		
		// Without a rewards table or enemy info the method returns null.
		if(fixedRewardsTable != null && _snapshot.enemyInfo != null)
		{
			foreach(KeyValuePair<string, FighterData> kvp in _snapshot.enemyInfo.fighters)
			{
				enemyMetalevel += kvp.Value.GetMetaLevel(false);
			}
			
			// Averaged over the enemy fighters; metalevels 3.4 and 5.0 give 4.2, truncated to 4
			// below.
			enemyMetalevel /= _snapshot.enemyInfo.fighters.Count;
			LeagueEvent.DivisionInfo divisionInfo = leagueEvent.GetDivisionInfoAtIndex( GameFSM.userSaveGame.GetUserInfo().GetDivision(false));
			
			// Clamped to the player's division range, then capped to the last table row.
			int level = Mathf.Clamp((int) enemyMetalevel, divisionInfo.minMetaLevel, divisionInfo.maxMetaLevel);
			
			if( level >= fixedRewardsTable.levels.Length)
			{
				level = fixedRewardsTable.levels.Length - 1;
			}
			
			result = fixedRewardsTable.levels[level].fixedRewards.array;
			
			RewardCollection[] clanWarReward = new RewardCollection[] { clanWarCapturePoint.MyTeamOptions.reward };
			if (clanWarReward != null)
			{
				int oldLength = result.Length;
				// Array.Resize allocates a new array, so the table's own reward array keeps its
				// length.
				Array.Resize(ref result, result.Length + clanWarReward.Length);
				
				for (int i = 0; i < clanWarReward.Length; ++i)
				{
					result[oldLength + i] = clanWarReward[i];
				}
			}
		}
		
		return result;
	}
	
	public int CalculateMatchScore(MatchResult _result)
	{
		// The score is 0 for a loss; a win scores 3, 2 or 1 from the winners' average starting
		// health.
		int matchScore = 0; // no data/invalid data
		
		MatchResult.RoundResult roundResult = _result.GetRoundResult(0);
		float totalNormalizedHealth = 0.0f;
		
		Dictionary<string, MatchResult.FighterResult> winnerFightersResults = roundResult.winnerFightersResults;
		
		foreach(KeyValuePair<string, MatchResult.FighterResult> kvp in winnerFightersResults)
		{
			totalNormalizedHealth += kvp.Value.originalNormalizedHealth;
		}
		
		// With no entries the average is NaN, both comparisons fail, and a win scores 2.
		totalNormalizedHealth /= winnerFightersResults.Count;
		
		if(_result.IAmTheWinner())
		{
			if( totalNormalizedHealth > 0.75f )
			{
				matchScore = 3;
			}
			else if( totalNormalizedHealth < 0.25f )
			{
				matchScore = 1;
			}
			else
			{
				matchScore = 2;
			}
		}
		else
		{
			matchScore = 0;
		}
		
		return matchScore;
	}
	
	public override int GetTotalPower(MatchDifficulties _difficulty)
	{
		int resultPower = 0;
		float enemyPower = 0;
		
		if(fighterClassRestrictions != null)
		{	
			int weakestEnemy = MatchsFactory.Instance.GetCombatPowerBasedOnUserFighters(true, -1f, MatchDifficulties.NORMAL, out enemyPower);
			float enemyPowerTemp = 0;
			int strongestEnemy = MatchsFactory.Instance.GetCombatPowerBasedOnUserFighters(true, 1f, MatchDifficulties.NORMAL, out enemyPowerTemp);
			float lerpPercentage = 0;
			
			if(useDifficultyBalance)
			{
				// Maps difficultyBalance from -1..1 onto 0..1, so 0 gives the midpoint between
				// weakest and strongest; without balancing the weakest power is used.
				lerpPercentage = (difficultyBalance + 1f) / 2f;
			}
			
			resultPower = Mathf.RoundToInt(Mathf.Lerp(weakestEnemy, strongestEnemy, lerpPercentage));
		}
		else
		{
			// An event with no class restrictions reports zero power.
			resultPower = 0;
		}
		
		return resultPower;
	}

	public override int GetLootMetalevel(MatchSnapshot _snapshot)
	{
		// Loot metalevel comes from the factory's league event, not from this event's own
		// leagueEvent field.
		int result = MatchsFactory.Instance.leagueEvent.GetLootMetalevel(_snapshot);
		
		return result;
	}

	public override int GetCurrentSeasonConfigIndex(UserInfo _user, DateTime _dateFromServer)
	{
		return 0;
	}
	
	public override int GetScore1(string _leaderaboardId, bool _accumulated)
	{
		return 0;
	}
	
	public override int GetScore2(string _leaderaboardId, bool _accumulated)
	{
		return 0;
	}

	public override bool HasOpponentSearchLimit(MatchDifficulties _matchDifficulty)
	{
		return false;
	}

	public override int GetOpponentSearchLimit(MatchDifficulties _matchDifficulty)
	{
		return 1;
	}
	
	public int GetClanFameReward()
	{
		return clanWarCapturePoint.MyTeamOptions.clanFameReward;
	}
	
	public int GetClanXpReward()
	{
		return 1;
	}
}
