/*
 * Defines an abstract base for online multiplayer events stored as Unity assets under a Resources
 * folder. An event is loaded by id, and when a server board entry is supplied its leaderboard
 * names, multipliers, dates, password, geo data and combat limit overwrite the serialized values.
 * Entry checks (end date, combat limit, release date, preview, password, geo restriction) read
 * those string fields, so they reflect server data only after UpdateWithMultiplayerEventBoardEntry
 * has run. When a match ends, the result is sent online and the leaderboard is updated. Local
 * bookkeeping, a health-based score and an Elo change are also applied. Nested types hold the
 * season, leaderboard and score-window settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameSparks.Api.Responses;
using UnityEngine;
using UnityEngine.Advertisements;

public abstract class MultiplayerEvent : BaseMatch
{
	/// <summary>
	/// Base amount for CalculateMatchScore: a win scores from this value up to twice it, and a loss
	/// from zero up to it.
	/// </summary>
	static float SCORE_QUANTITY = 100f;
	/// <summary>
	/// Floor applied to every score from CalculateMatchScore, so a loss by a near-untouched enemy
	/// still scores this much.
	/// </summary>
	static int MIN_SCORE = 5;

	public static readonly string NAME_SUFFIX_FOR_SERVER_EVENTS = "SERVER";

	static readonly string MULTIPLAYER_EVENTS_FOLDER = "Matches/OnlineMatches/";
	static readonly string MULTIPLAYER_EVENTS_POSTERS_FOLDER = "Matches/OnlineMatches/Posters/";
	static readonly string START_TABLES_FOLDER = "LootTables/InitialTable/";
	static readonly string LOCAL_TABLES_STRING = "_LOCAL";

	//We cannot use the enum to index strings to fing localization
	static readonly string COMBAT_LIMIT_ERROR = "MULTIPLAYER_EVENT_COMBAT_LIMIT_ERROR";
	static readonly string NOT_RELEASE_ERROR = "MULTIPLAYER_EVENT_NOT RELEASE_ERROR";
	static readonly string HAS_ENDED_ERROR = "MULTIPLAYER_EVENT_HAS_ENDED_ERROR";

	/// <summary>
	/// Fixed base date from which both season index and next season end count whole days.
	/// </summary>
	static readonly DateTime firstOfJanuary = new DateTime(2012, 1, 1);

	public string posterName;
	public int orderIndex;
	public string eventNameKey;
	public string eventDescriptionKey;
	public int seasonLength;

	public string previewDate;
	public string startDate;
	public string endDate;
	public string password;
	public string gpsCoordinates;
	public int gpsRadius;

	public float healthLostMultiplier;
	public float fameMultiplier;
	public float expMultiplier;
	public int combatsLimit;

	public string posterOnlineUrl;
	public Sprite scoreImage;
	public ScoreInfo score1;
	public ScoreInfo score2;
	public UpdateScoreInfo[] updateScoreInfo;

	public MatchnakingLeaderboardEventsConfig matchmakingLeaderboard;

	public LeaderboardEventsConfig rankingLeaderboard;
	public LeaderboardEventsConfig rankingLocalLeaderboard;

	public SeasonConfig[] seasonsConfigs;

	public bool isAvailable;
	public float shieldMultiplier;
	public bool ignoreOnlinePlayersForMatchmaking;
	public RewardsAndCostsForRandomMissions fixedRewardsTable;

	public float secondsToAttackSamePlayer;

	public bool briefShieldWhenEnemyPreviewed;
	public bool useRandomPositionsForEnemyGladiators;
	public bool canChangeEnemy;
	public bool useShield;
	public bool pairUsersOfSameClan;

	/// <summary>
	/// Id of the server board entry that filled this event; it stays empty for an asset that was
	/// never updated from online data.
	/// </summary>
	string multiplayerEventBoardEntryId;

	public abstract int GetScore1(string _leaderaboardId, bool _accumulated);
	public abstract int GetScore2(string _leaderaboardId, bool _accumulated);

	#region STATIC_METHODS
	public static T LoadEvent<T>(string _eventId) where T: MultiplayerEvent
	{
		// Resources paths are relative to a Resources folder, so the event id must match the
		// asset's name in that folder.
		string path = MULTIPLAYER_EVENTS_FOLDER + _eventId;

		// Resources.Load returns null when no asset exists at the path or it is not of type T.
		T result = Resources.Load<T>(path);

		if (result == null)
		{

		}

		return result;
	}


	/// <summary>
	/// Loads the event asset named by the board entry's event type and fills it with the entry's
	/// server data.
	/// </summary>
	public static T LoadEvent<T>(MultiplayerEventBoardEntry _multiplayerEventBoardEntry) where T: MultiplayerEvent
	{
		// The entry's eventType is used as the asset id, so server event types must match asset
		// names.
		T result = LoadEvent<T>(_multiplayerEventBoardEntry.eventType);
		if (result != null)
		{
			result.UpdateWithMultiplayerEventBoardEntry(_multiplayerEventBoardEntry);
		}
		return result;
	}

	static string GetLocalTableIdFromMatchmakingTableId(string _matchmakingTableID)
	{
		// Appends the local suffix, so a matchmaking table id "A" becomes "A_LOCAL".
		return _matchmakingTableID + LOCAL_TABLES_STRING;
	}

	public static MultiplayerEvent[] LoadAllEvents()
	{
		// Returns every MultiplayerEvent asset in the events folder, including ones never filled
		// from a board entry.
		MultiplayerEvent[] result = Resources.LoadAll<MultiplayerEvent>(MULTIPLAYER_EVENTS_FOLDER);

		return result;
	}
	#endregion


	#region PUBLIC_METHODS
	/// <summary>
	/// Picks the season entry using the index below; seasonsConfigs must be non-empty or the modulo
	/// and indexing fail.
	/// </summary>
	public virtual SeasonConfig GetCurrentSeasonConfig(UserInfo _user, DateTime _dateFromServer)
	{
		SeasonConfig result = null;
		int index;

		index = GetCurrentSeasonConfigIndex(_user, _dateFromServer.ToUniversalTime());
		result = seasonsConfigs[index];

		return result;
	}

	public virtual int GetCurrentSeasonConfigIndex(UserInfo _user, DateTime _dateFromServer)
	{
		// Counts whole days from the base date in UTC. The index is that count divided by
		// seasonLength with integer division, which wraps over the available seasons. Example: 100
		// days with seasonLength 30 gives 3; with 4 seasons that stays 3, and with 3 seasons it
		// wraps to 0. seasonLength must be non-zero or the division throws.
		TimeSpan datePassed = _dateFromServer.ToUniversalTime() - firstOfJanuary.ToUniversalTime();
		int result = Mathf.CeilToInt(datePassed.Days / seasonLength);
		
		result %= GetMaxSeasons(_user);

		return result;
	}

    public virtual DateTime GetNextEndOfSeason()
    {
        // Uses device local time, unlike the season index, which uses the server date. Example:
        // 100 days passed with seasonLength 30 gives floor(3.33)+1 = 4 seasons, so the result is
        // 120 days after the base date.
        TimeSpan datePassed = DateTime.Now - firstOfJanuary;
        int daysNextSeason = (Mathf.FloorToInt(((float)datePassed.Days) / seasonLength) + 1) * seasonLength;
        DateTime result = firstOfJanuary.AddDays(daysNextSeason);
        return result;
    }

	/// <summary>
	/// Subclasses can override this to limit seasons per user; the season index wraps at this
	/// count.
	/// </summary>
	public virtual int GetMaxSeasons(UserInfo _user)
	{
		return seasonsConfigs.Length;
	}

	public override string GetName()
	{
		return name;
	}

	public string GetMultiplayerBoardEntryId()
	{
		return multiplayerEventBoardEntryId;
	}

	public override string GetResourcesFolder()
	{
		// Builds the asset's own Resources path from the events folder and the asset name.
		string result = string.Format("{0}{1}", MULTIPLAYER_EVENTS_FOLDER, name);

		return result;
	}

	public override void DoSavegameOperationsWhenMatchEnds(MatchResult _result)
	{
		MatchResultSummary summaryRevenge;
		int score;

		// Both branches update the leaderboard from a callback. A normal match does this only
		// after the result upload succeeds, and a revenge does it only after a successful
		// season-end check. Each copies the user's seasonIndex into multiplayerAttackSeasonIndex
		// first.
		if (!_result.matchSnapshot.IsRevenge())
		{
			GFFOnlineManager.Instance.UploadMatchResult("doesntCare", _result, ConversionMode.Compressed, (response) =>
			{
				if(response.HasErrors)
				{
					return;
				}
				
				GameFSM.userSaveGame.GetUserInfo().multiplayerAttackSeasonIndex = GameFSM.userSaveGame.GetUserInfo().seasonIndex;
				
				GFFOnlineManager.Instance.UpdateLeaderboardScore(this,LeaderboardUptdateTrigger.CURRENT_MATCH);
			});
		}
		else
		{
			GFFOnlineManager.Instance.CheckSeasonEnd((success) =>
			{
				if(!success)
				{
					return;
				}
				
				GameFSM.userSaveGame.GetUserInfo().multiplayerAttackSeasonIndex = GameFSM.userSaveGame.GetUserInfo().seasonIndex;
				
				GFFOnlineManager.Instance.UpdateLeaderboardScore(this,LeaderboardUptdateTrigger.CURRENT_MATCH);
			});
		}

		// Local bookkeeping. A revenge marks the original summary as avenged. A simulated match
		// changes nothing locally. A normal match logs the win or loss, records the defender with
		// server time, clears matchmaking candidates and applies score and Elo.
		if (_result.matchSnapshot.IsRevenge())
		{
			summaryRevenge = GameFSM.gameData.GetMatchSummary(_result.matchSnapshot.matchResultSummaryIdWhenRevenge);

			if (summaryRevenge != null)
			{
				// The attacker of the revenge match and whether we won are passed, so the stored
				// summary knows who took revenge and if it worked.
				summaryRevenge.SetAsAvenged(_result.GetAttackerInfo().id, _result.IAmTheWinner());
			}
		}
		else if(_result.simulated)
		{
		}
		else
		{
			GameFSM.gameData.LogMultiplayerMatch(_result.IAmTheWinner());

			if (!_result.matchSnapshot.IsRevenge())
			{
				GameFSM.gameData.AddPlayerToLastFightList(GetName(), _result.GetDefenderInfo().id, TimeManager.Instance.GetServerTime());
			}

			GameFSM.Instance.multiplayerCombatHandshakeState.ResetCandidates(true);

			if (MultiplayerManager.Instance != null)
			{
				// Score is stored on the result before posting, so later readers of the
				// MatchResult see the same value sent to the manager.
				score = CalculateMatchScore(_result);
				
				_result.m_score = score;
				
				if (_result.IAmTheWinner())
				{
					MultiplayerManager.Instance.ModifyElo(EloModifierType.Win);
				}
				else
				{
					MultiplayerManager.Instance.ModifyElo(EloModifierType.Loss);
				}

				MultiplayerManager.Instance.PostMatchResult(score);
			}


			// Base savegame operations, such as its reward handling, run only against non-human
			// enemies.
			if (!_result.matchSnapshot.enemyInfo.isHuman)
			{
				base.DoSavegameOperationsWhenMatchEnds(_result);
			}
		}
	}

	public override void DoSaveGameOperationsBeforeExit(MatchResult _result)
	{
	}

	public override bool IsAlreadyPlayed(MatchDifficulties _difficulty)
	{
		return false;
	}

	public override int GetTotalPower(MatchDifficulties _difficulty)
	{
		return 0;
	}

	public override int GetLootMetalevel(MatchSnapshot _snapshot)
	{
		return 0;
	}

	public override GFFResourcesCollection[] GetCosts(MatchDifficulties _difficulty)
	{
		GFFResourcesCollection[] result = null;
		int index;
		int headquartersLevel;

		int[] hqLevels;

		// Costs scale with the first Headquarters level. Level 1 uses entry 0, and levels beyond
		// the table use the last entry. Example: with 5 entries, level 3 uses index 2 and level 8
		// uses index 4. No building data uses index 0. Returns null when costsArray is empty.
		if (costsArray != null && costsArray.Length > 0)
		{
			hqLevels = GameFSM.gameData.GetBuildingLevels("Headquarters");

			headquartersLevel = 0;
			if (hqLevels != null && hqLevels.Length > 0)
			{
				headquartersLevel = hqLevels[0] - 1;
			}
			else
			{
				headquartersLevel = 0;
			}

			if (headquartersLevel >= costsArray.Length)
			{
				//Extra validation
				headquartersLevel = costsArray.Length - 1;
			}

			index = headquartersLevel;
			// Copies the chosen costs into a new array, so callers can change the array without
			// altering the asset's costsArray.
			result = new GFFResourcesCollection[costsArray[index].costs.Length];
			Array.Copy(costsArray[index].costs, result, costsArray[index].costs.Length);
		}

		return result;
	}

	public void LoadPoster(Action<Texture2D> _posterLoaded)
	{
		// A server poster URL takes priority over the bundled poster; the callback gets the local
		// texture, or null, synchronously when there is no URL.
		bool needToDownloadImage = !string.IsNullOrEmpty(posterOnlineUrl);
		Texture2D posterLocal = null;

		if (needToDownloadImage)
		{
			ImageDownloader.Instance.GetImage(posterOnlineUrl, _posterLoaded, true);
		}
		else
		{
			posterLocal = LoadPosterLocally();
			_posterLoaded.Invoke(posterLocal);
		}
	}

	public Texture2D LoadPosterLocally()
	{
		string path = string.Format("{0}{1}", MULTIPLAYER_EVENTS_POSTERS_FOLDER, posterName);
		Texture2D posterLocal = Resources.Load<Texture2D>(path);
		return posterLocal;
	}


	public string GetLootMetaLevelQuality(MatchSnapshot _matchSnapshot)
	{
		string result = string.Empty;
		int enemyAverageMetalevel;
		int fightersAverageMetalevel;
		int averageMetalevelDifference;

		// In this class GetLootMetalevel returns 0, so unless a subclass overrides it the
		// difference equals our fighters' average metalevel.
		enemyAverageMetalevel = GetLootMetalevel(_matchSnapshot);
		fightersAverageMetalevel = GameFSM.gameData.GetFightersAverageMetalevel();
		averageMetalevelDifference = fightersAverageMetalevel - enemyAverageMetalevel;
		// The difference is our average minus the enemy's, so negative means a stronger enemy.
		// Bands: -10 or less is HIGHEST, -9 to -5 HIGH, -4 to 4 NORMAL, 5 to 9 LOWER, 10 or more
		// LOWEST. Example: -7 gives HIGH.
		if (averageMetalevelDifference <= -10)
		{
			result = RebornLocalization.Get("METALEVEL_DIFFERENCE_HIGHEST");
		}
		else if (averageMetalevelDifference > -10 && averageMetalevelDifference <= -5)
		{
			result = RebornLocalization.Get("METALEVEL_DIFFERENCE_HIGH");
		}
		else if (averageMetalevelDifference > -5 && averageMetalevelDifference < 5)
		{
			result = RebornLocalization.Get("METALEVEL_DIFFERENCE_NORMAL");
		}
		else if (averageMetalevelDifference >= 5 && averageMetalevelDifference < 10)
		{
			result = RebornLocalization.Get("METALEVEL_DIFFERENCE_LOWER");
		}
		else if (averageMetalevelDifference >= 10)
		{
			result = RebornLocalization.Get("METALEVEL_DIFFERENCE_LOWEST");
		}
		return result;
	}

	public override float GetPowerDifferenceFactor(PlayerCombatDataForFameAndXp _current, PlayerCombatDataForFameAndXp _opponent)
	{
		// Compares our fighters' combat power with the opponent's player power using the base
		// class overload.
		return GetPowerDifferenceFactor(_current.combatPower, _opponent.playerPower);
	}

	//Returns null if can be played
	public string CanBePlayed(DateTime? _serverTime)
	{
		string result = null;
		MultiplayerEventData eventData = GameFSM.gameData.SearchMultiplayerEvent(GetName());

		// The order decides which error wins: ended first, then combat limit, then not released. A
		// combatsLimit of 0 means no limit, and with no saved event data the limit never applies.
		if (HasEnded(_serverTime) > 0)
		{
			return HAS_ENDED_ERROR;
		}
		if (eventData != null && eventData.GetTotalCombats() >= combatsLimit && combatsLimit != 0)
		{
			return COMBAT_LIMIT_ERROR;
		}
		else if (!IsReleased(_serverTime))
		{
			return NOT_RELEASE_ERROR;
		}

		return result;
	}

	public bool IsCreatedWithOnlineData()
	{
		// True only after a board entry with a non-empty id has been applied.
		return !string.IsNullOrEmpty(multiplayerEventBoardEntryId);
	}

	//When we choose an event from the scene, as Unity serializes the data from the monobehaviour to its asset,
	//the event we select won't contain multiplayer data from the server. We do this in order to keep a reference
	//to the multiplayer event.
	public void UpdateWithMultiplayerEventBoardEntry(MultiplayerEventBoardEntry _multiplayerEventBoardEntry)
	{
		// The start table prefab is loaded from the initial loot tables folder by the id the
		// server sends.
		if (!string.IsNullOrEmpty(_multiplayerEventBoardEntry.startTableId))
		{
			string startTablePath = string.Format("{0}{1}", START_TABLES_FOLDER, _multiplayerEventBoardEntry.startTableId);
			GameObject startTablePrefab = Resources.Load<GameObject>(startTablePath);
			
			if (customStartTable != null)
			{
				customStartTable = new RandomReward[1];

				customStartTable[0] = new RandomReward();
				customStartTable[0].table = startTablePrefab;
			}
		}
		
		// The entry id is copied even when empty; an empty id ends the update here and leaves all
		// other serialized values as they were.
		if (_multiplayerEventBoardEntry.id != multiplayerEventBoardEntryId)
		{
			multiplayerEventBoardEntryId = _multiplayerEventBoardEntry.id;
		}
		
		if (string.IsNullOrEmpty(multiplayerEventBoardEntryId))
		{
			return;
		}
		
		matchmakingLeaderboard.leaderboardName = _multiplayerEventBoardEntry.eventNameForMatchmaking;

		rankingLeaderboard.leaderboardName = _multiplayerEventBoardEntry.eventNameForScores;

		rankingLocalLeaderboard.leaderboardName = _multiplayerEventBoardEntry.eventNameForLocalScores;
		
		healthLostMultiplier = _multiplayerEventBoardEntry.healthLostMultiplier;
		fameMultiplier = _multiplayerEventBoardEntry.fameMultiplier;
		expMultiplier = _multiplayerEventBoardEntry.expMultiplier;
		posterOnlineUrl = _multiplayerEventBoardEntry.posterUrl;
		// Any applied entry with an id marks the event available, whatever the asset had.
		isAvailable = true;
		shieldMultiplier = _multiplayerEventBoardEntry.shieldMultiplier;
		ignoreOnlinePlayersForMatchmaking = _multiplayerEventBoardEntry.ignoreOnlinePlayersForMatchmaking;
		secondsToAttackSamePlayer = _multiplayerEventBoardEntry.secondsToAttackSamePlayer;
		
		startDate = _multiplayerEventBoardEntry.startDate;
		endDate = _multiplayerEventBoardEntry.endDate;
		password = _multiplayerEventBoardEntry.password;
		gpsCoordinates = _multiplayerEventBoardEntry.gpsCoordinates;
		gpsRadius = _multiplayerEventBoardEntry.gpsRadius;
		eventNameKey = _multiplayerEventBoardEntry.titleKey;
		eventDescriptionKey = _multiplayerEventBoardEntry.descriptionKey;
		combatsLimit = _multiplayerEventBoardEntry.combatsLimit;
		
		previewDate = _multiplayerEventBoardEntry.previewDate;
	}

	public virtual bool HasOpponentSearchLimit(MatchDifficulties _matchDifficulty)
	{
		return false;
	}

	public virtual int GetOpponentSearchLimit(MatchDifficulties _matchDifficulty)
	{
		return int.MaxValue;
	}

	//Returns null if not date is set
	public DateTime? GetPreviewDate()
	{
		DateTime? result;

		result = null;

		DateTime resultNotNullable = new DateTime();
		bool success = false;
		// DateTime.TryParse uses the current culture, so the server string must parse in the
		// device's culture; an empty or unparsable string gives null.
		if (!string.IsNullOrEmpty(previewDate))
		{
			success = DateTime.TryParse(previewDate, out resultNotNullable);
		}

		if (success)
		{
			result = resultNotNullable;
		}

		return result;
	}

	//Returns null if not date is set
	public DateTime? GetStartDate()
	{
		DateTime? result;

		result = null;

		DateTime resultNotNullable = new DateTime();
		bool success = false;
		if (!string.IsNullOrEmpty(startDate))
		{
			success = DateTime.TryParse(startDate, out resultNotNullable);
		}

		if (success)
		{
			result = resultNotNullable;
		}

		return result;
	}

	//Returns null if not date is set
	public System.DateTime? GetEndDate()
	{
		System.DateTime? result;

		result = null;

		DateTime resultNotNullable = new DateTime();
		bool success = false;
		if (!string.IsNullOrEmpty(endDate))
		{
			success = DateTime.TryParse(endDate, out resultNotNullable);
		}

		if (success)
		{
			result = resultNotNullable;
		}

		return result;
	}

	public bool IsInPreview(DateTime? _date)
	{
		var previewDate = GetPreviewDate();
		// True only when a preview date exists, the event is not yet released, and the given date
		// is on or after the preview date; a null date is never in preview.
		return previewDate.HasValue && !IsReleased(_date) && (_date.HasValue && previewDate.HasValue && _date.Value >= previewDate.Value);
	}

	public bool IsReleased(DateTime? _date)
	{
		var startDate = GetStartDate();
		// An event without a start date counts as released even for a null date; with a start
		// date, a null date is not released.
		return !startDate.HasValue || (_date.HasValue && startDate.HasValue && _date.Value >= startDate.Value);
	}

	public double HasEnded(DateTime? _date)
	{
		var endDate = GetEndDate();
		// Returns days since the end date, with a positive value meaning ended. Example: end on
		// day 10 and date on day 12 gives 2.0. With no end date or a null date it returns
		// double.MinValue, which CanBePlayed treats as not ended.
		double result = double.MinValue;

		if (endDate.HasValue)
		{
			TimeSpan? difference = _date.HasValue && endDate.HasValue ? (TimeSpan?) (_date.Value - endDate.Value) : null;
			result = difference == null ? double.MinValue : difference.Value.TotalDays;
		}
		return result;
	}

	public bool HasPassword()
	{
		return !string.IsNullOrEmpty(password);
	}

	public bool IsPasswordValid(string _password)
	{
		// An empty input is never valid, even for an event without a password; otherwise it is an
		// exact case-sensitive string match.
		if (string.IsNullOrEmpty(_password))
		{
			return false;
		}

		return HasPassword() && password == _password;
	}

	public bool IsGeoRestricted()
	{
		// Only the presence of coordinates decides this; gpsRadius and the coordinate text are not
		// checked here.
		if (string.IsNullOrEmpty(gpsCoordinates))
		{
			return false;
		}

		return true;
	}

	public bool HasExpired(DateTime? _serverTime)
	{
		return false;
	}

	public int CalculateMatchScore(MatchResult _result)
	{
		int result;
		float normalizedHealth;
		MatchResult.RoundResult roundResult;
		Dictionary<string, MatchResult.FighterResult> fighters;
		float healthInStart;
		
		// Both branches use round 0 only and average, over the round winner's fighters, each end
		// health over start health clamped to 0..1. A start health of 0 is replaced by 0.01.
		if (_result.IAmTheWinner())
		{
			//Calculate the normalized health of my heroes
			roundResult = _result.GetRoundResult(0);
			normalizedHealth = 0;
			fighters = roundResult.winnerFightersResults;
			foreach (var fighter in fighters)
			{
				healthInStart = fighter.Value.startingNormalizedHealth;
				healthInStart = healthInStart > 0 ? healthInStart : 0.01f;
				normalizedHealth += Mathf.Clamp01(fighter.Value.unboostedHealthNormalized / healthInStart);
			}
			normalizedHealth /= fighters.Count;
			// Win score is 100 to 200. Example: two fighters at ratios 0.5 and 1.0 average 0.75,
			// giving round(175) = 175.
			result = Mathf.RoundToInt(normalizedHealth * SCORE_QUANTITY + SCORE_QUANTITY);
		}
		else
		{
			//Calculate the normalized health of the heroes of my enemy
			roundResult = _result.GetRoundResult(0);
			normalizedHealth = 0;
			
			// When we lose, the round winners are the enemy's fighters, so their remaining health
			// lowers our score.
			fighters = roundResult.winnerFightersResults;
			foreach (var fighter in fighters)
			{
				healthInStart = fighter.Value.startingNormalizedHealth;
				healthInStart = healthInStart > 0 ? healthInStart : 0.01f;
				normalizedHealth += Mathf.Clamp01(fighter.Value.unboostedHealthNormalized / healthInStart);
			}
			normalizedHealth /= fighters.Count;
			// Loss score is 0 to 100. Example: enemy average 0.97 gives 3, which the floor below
			// raises to 5.
			result = Mathf.RoundToInt((1 - normalizedHealth) * SCORE_QUANTITY);
		}

		if (result < MIN_SCORE)
		{
			result = MIN_SCORE;
		}

		return result;
	}

	#endregion

	#region PSEUDO_CC_CODE
	/// <summary>
	/// Same steps as the upload callback in DoSavegameOperationsWhenMatchEnds: stop on errors, else
	/// copy the season index and update the leaderboard.
	/// </summary>
	void OnMatchResultUploaded(LogEventResponse _response)
	{
		if(_response.HasErrors)
		{
			return;
		}

		GameFSM.userSaveGame.GetUserInfo().multiplayerAttackSeasonIndex = GameFSM.userSaveGame.GetUserInfo().seasonIndex;

		GFFOnlineManager.Instance.UpdateLeaderboardScore(this,LeaderboardUptdateTrigger.CURRENT_MATCH);
	}

	/// <summary>
	/// Same steps as the season-end callback in DoSavegameOperationsWhenMatchEnds, run only on
	/// success.
	/// </summary>
	void OnSeasonEndChecked(bool success)
	{
		if(!success)
		{
			return;
		}

		GameFSM.userSaveGame.GetUserInfo().multiplayerAttackSeasonIndex = GameFSM.userSaveGame.GetUserInfo().seasonIndex;

		GFFOnlineManager.Instance.UpdateLeaderboardScore(this,LeaderboardUptdateTrigger.CURRENT_MATCH);
	}

	#endregion

	[Serializable]
	public class SeasonConfig
	{
		public string levelName;
		public ScenarioTrapPreset trapPreset;

		public override string ToString()
		{
			return string.Format ("[SeasonConfig] Level:{0} TrapPreset:{1}", levelName, trapPreset);
		}
	}

	public enum LeaderboardUptdateTrigger
	{
		//Event for simulated events
		ANY_MATCH,

		//Event for single match vs human
		CURRENT_MATCH,

		//Evenet for updating combat power from level up
		HQ_LEVEL_UP,
	}

	[Serializable]
	public class LeaderboardEventsConfig
	{
		public string leaderboardName;
	}

	/// <summary>
	/// Selects which of the two scores a matchmaking leaderboard uses; NONE selects neither.
	/// </summary>
	public enum MainScore
	{
		NONE,
		SCORE1,
		SCORE2
	}

	[Serializable]
	public class MatchnakingLeaderboardEventsConfig : LeaderboardEventsConfig
	{
		public MainScore mainScore;
	}

	[Serializable]
	public class ScoreInfo
	{
		public string scoreDescription;

		public AnimationCurve scoreDiscardCurve;
		public int minScore;

		//True IF is Combat Power Score After Combat (E.G Mimics)
		public bool isPower;

		/// <summary>
		/// True when the enemy power lies inside the inclusive window around our matchmaking power
		/// built by the two limit methods.
		/// </summary>
		public bool PlayerHasValidScore(int _matchmakingPower, int _enemyPower)
		{
			float scoreUpperLimit = GetScoreUpperLimit(_matchmakingPower);
			float scoreLowerLimit = GetScoreLowerLimit(_matchmakingPower);
			bool result = false;

			if (_enemyPower >= scoreLowerLimit && _enemyPower <= scoreUpperLimit)
			{
				result = true;
			}

			return result;
		}

		public int GetScoreUpperLimit(int _matchmakingPower)
		{
			float discardMultiplier;
			float scoreDiff;
			float lockedScoreMax;

			// The curve maps power to a fraction of power. The window half-width is that fraction
			// of power, rounded, but at least minScore. Example: power 1000 with curve value 0.1
			// gives 100, so the upper limit is 1100.
			discardMultiplier = scoreDiscardCurve.Evaluate(_matchmakingPower);
			scoreDiff = Mathf.Max(minScore, Mathf.RoundToInt(_matchmakingPower * discardMultiplier));
			lockedScoreMax = _matchmakingPower + scoreDiff;

			return (int) lockedScoreMax;
		}

		public int GetScoreLowerLimit(int _matchmakingPower)
		{
			float discardMultiplier;
			float scoreDiff;
			float lockedScoreMax;
			float lockedScoreMin;

			discardMultiplier = scoreDiscardCurve.Evaluate(_matchmakingPower);
			scoreDiff = Mathf.Max(minScore, Mathf.RoundToInt(_matchmakingPower * discardMultiplier));
			lockedScoreMax = _matchmakingPower + scoreDiff;
			lockedScoreMin = _matchmakingPower - scoreDiff;

			// Clamps the lower limit to zero and the upper limit. Example: power 3 with minScore 5
			// gives -2, so the limit becomes 0; power 1000 with half-width 100 gives 900.
			lockedScoreMin = Mathf.Clamp(lockedScoreMin, 0, lockedScoreMax); //Ensure that it's always lowwer than the upper limit when clamping

			return (int) lockedScoreMin;
		}
	}

	[Serializable]
	public class UpdateScoreInfo
	{
		public string eventName;
		public LeaderboardUptdateTrigger[] triggers;
		public bool isLocal;

		/// <summary>
		/// Sends scores only when eventName is set and the trigger appears in triggers; the loop
		/// stops at the first match.
		/// </summary>
		public bool HasToSendScores(LeaderboardUptdateTrigger _trigger)
		{
			bool result = false;

			if (!string.IsNullOrEmpty(eventName))
			{
				var allTriggers = triggers;
				for (int i = 0; i < allTriggers.Length; i++)
				{
					var currentTrigger = allTriggers[i];
					if (currentTrigger == _trigger)
					{
						result = true;
	                    break;
	                }
	            }
	        }

			return result;
		}
	}
}
