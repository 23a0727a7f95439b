/*
 * Keeps the currently downloaded live event and answers questions about it: its timing, its
 * carnival, its chained matches and the rewards the player has earned in it. Initialize downloads
 * the event and passes it to ConfigureEvent, which sets up the carnival and the fixed or random
 * match chain, sets the status flags and date strings, and raises OnLiveEventConfigured. Update
 * then rechecks random chains about once per second while the game is in the City state. The
 * reward helpers read the player's stage from GameFSM.gameData, convert hero tokens the player can
 * no longer use into hard coins, and merge the generated rewards into one registry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class LiveEventManager : MonoBehaviour
{
	public event SeasonEventDailyCombatsReset OnSeasonEventDailyCombatReset;
	public event LiveEventConfigured OnLiveEventConfigured;

	/// <summary>
	/// Lazily finds the scene's LiveEventManager and caches it; OnDestroy clears the cache so the
	/// next access searches the scene again.
	/// </summary>
	public static LiveEventManager Instance { get { if (instance == null) instance = FindObjectOfType<LiveEventManager>(); return instance; } }

	void OnDestroy()
	{
		instance = null;
	}

	void Update()
	{        
		// The timer keeps growing outside the City, so once back in the City the check runs on the
		// first frame after at least one second has passed.
		if (timeCounter >= 1 && GameFSM.Instance.ActualGameStateBasedOnCurrentScene() == GameFSM.GameStates.City)
		{
			timeCounter = 0;

			bool hasToConfigure = ThereIsAnActiveLiveEvent() && currentEvent.ThereIsLiveMathes() && currentEvent.GetLiveMatchesType() == LiveMatchesType.RANDOM;

			if (hasToConfigure)
			{
				bool alreadyJoinedToSinglePlayerEvent = GameFSM.gameData.IsJoinedToSinglePlayerEvent(currentEvent.GetEventDataID());

				SerializableLiveMatchesRandom randomChain = (SerializableLiveMatchesRandom)currentEvent.GetLiveMatches();
				bool hasToConfigureRandomChain = randomChain.HasToConfigure(currentEvent);

				// The reset is only attempted for players already joined to this event whose
				// random chain reports it needs configuring.
				if (alreadyJoinedToSinglePlayerEvent && hasToConfigureRandomChain)
				{
					SerializableChainedMatch _chainedMatch = null;
					bool configured = randomMatchesConfigurator.ConfigureEvent(randomChain, currentEvent, out _chainedMatch);
					if (configured)
					{
						currentEvent.SetChainedMatch(_chainedMatch);
					}

					// Raised whenever a reconfiguration was attempted, whether or not
					// ConfigureEvent produced a chained match.
					if (OnSeasonEventDailyCombatReset != null)
					{
						OnSeasonEventDailyCombatReset();
					}
				}
			}
		}

		timeCounter += Time.deltaTime;
	}

	/// <summary>
	/// Reads currentEvent.id and its version, so currentEvent must already be set before this is
	/// called. The callback always receives true once the download callback runs.
	/// </summary>
	public void Initialize(Action<bool> callback)
	{
		// In the editor, a non-empty development event id replaces the normal lookup. The
		// development date strings are parsed with DateTime.Parse, so a malformed string throws a
		// FormatException.
		if (Application.isEditor && !string.IsNullOrEmpty(liveEventIdDev))
		{
			LiveEventContentDownloader.LiveEventInfo info = new LiveEventContentDownloader.LiveEventInfo();

			info.eventId = liveEventIdDev;
			info.previewDate = (DateTime.Parse(previewDateDev)).ToUniversalTime();
			info.startDate = (DateTime.Parse(startDateDev)).ToUniversalTime();
			info.endDate = (DateTime.Parse(endDateDev)).ToUniversalTime();

			LiveEventContentDownloader.Instance.DownloadLiveEvent(currentEvent.id, info, currentEvent.GetVersion(),
				(_event) =>
				{
					ConfigureEvent(_event);
					callback(true);
				});
		}
		else
		{
			LiveEventContentDownloader.Instance.DownloadLiveEvent(currentEvent.id, currentEvent.GetVersion(),
				(_event) =>
				{
					ConfigureEvent(_event);
					callback(true);
				});
		}
	}

	private void ConfigureEvent(SerializableLiveEvent _event)
	{
		// A null download keeps the previously held event, which is then reconfigured as before.
		if (_event != null)
		{
			currentEvent = _event;
		}

		if (currentEvent != null)
		{
			if (currentEvent.ThereIsACanival())
			{
				carnivalConfigurator.ConfigureRoulette(currentEvent.GetTag(), currentEvent.GetCarnival());
			}

			if (currentEvent.ThereIsLiveMathes())
			{
				if (currentEvent.GetLiveMatchesType() == LiveMatchesType.FIXED)
				{
					// The fixed branch needs both the event and its matches object to report
					// FIXED, and the cast must succeed. The random branch below only checks the
					// matches object's own type.
					if (currentEvent.GetLiveMatches().GetMatchesType() == LiveMatchesType.FIXED)
					{
						var _liveMatchesFixed = currentEvent.GetLiveMatches() as SerializableLiveMatchesFixed;

						if (_liveMatchesFixed != null)
						{
							SerializableChainedMatch _chainedMatch = null;
							bool configured = fixedMatchesConfigurator.ConfigureEvent(_liveMatchesFixed, GameFSM.gameData.GetHqLevel(), out _chainedMatch);

							if (configured)
							{
								_liveMatchesFixed.IsConfigured(configured);
								currentEvent.SetChainedMatch(_chainedMatch);
								//Sé q no es agrega un nuevo evento, pero si no está seteado el chained match no me impide el join.
								//Lo que hace es sumar y setear porque joinedEventInfo está inicializado.
								GameFSM.gameData.AddNewEvent(currentEvent);
							}
						}
					}
				}
				else if (currentEvent.GetLiveMatches().GetMatchesType() == LiveMatchesType.RANDOM)
				{
					var _liveMatchesRandom = currentEvent.GetLiveMatches() as SerializableLiveMatchesRandom;
					if (_liveMatchesRandom != null)
					{
						if (_liveMatchesRandom.HasToConfigure(currentEvent))
						{
							SerializableChainedMatch _chainedMatch = null;
							bool configured = randomMatchesConfigurator.ConfigureEvent(_liveMatchesRandom, currentEvent, out _chainedMatch);
							if (configured)
							{
								currentEvent.SetChainedMatch(_chainedMatch);
								//Sé q no es agrega un nuevo evento, pero si no está seteado el chained match no me impide el join.
								//Lo que hace es sumar y setear porque joinedEventInfo está inicializado.
								GameFSM.gameData.AddNewEvent(currentEvent);
							}
						}
					}
				}
			}
			
			// For example, an event that has started but not finished gives isInLive true and
			// isInPreview false. One that can be previewed but has not started gives isInPreview
			// true.
			isFinished = currentEvent.HasFinished();
			isInLive = currentEvent.HasStarted() && !currentEvent.HasFinished();
			isInPreview = currentEvent.CanBePreviewed() && !currentEvent.HasStarted();

			// These strings use the long date and time formats of the current culture.
			previewDate = string.Format("{0} {1}", currentEvent.PreviewDateTime.ToLongDateString(), currentEvent.PreviewDateTime.ToLongTimeString());
			startDate = string.Format("{0} {1}", currentEvent.StartDateTime.ToLongDateString(), currentEvent.StartDateTime.ToLongTimeString());
			endDate = string.Format("{0} {1}", currentEvent.EndDateTime.ToLongDateString(), currentEvent.EndDateTime.ToLongTimeString());

			if (OnLiveEventConfigured != null)
			{
				OnLiveEventConfigured(currentEvent);
			}
		}
	}

	public bool ThereIsALiveEvent()
	{
		// A preview date of DateTime.MinValue is treated as "no event set".
		return currentEvent != null && currentEvent.PreviewDateTime > DateTime.MinValue;
	}

	public bool ThereIsAnActiveLiveEvent()
	{
		return currentEvent != null && currentEvent.HasStarted() && !currentEvent.HasFinished();
	}

	public bool IsLiveEventComplete()
	{
		bool _isComplete = false;

		LiveEventData eventData = GameFSM.gameData.GetLiveEventData(currentEvent.id);

		if (eventData != null)
		{
			// For example, stageIndex 5 and a reachable count of 5 mean the event is complete. The
			// count depends on the HQ level recorded when the player joined.
			int _numberOfLevelsReachable = currentEvent.GetChainedMatch().GetNextStageIndex(eventData.stageIndex, eventData.playerHqLevelWhenJoined);
			if (eventData.stageIndex >= _numberOfLevelsReachable)
			{
				_isComplete = true;
			}
		}

		return _isComplete;
	}

	public ResourceTypes GetResourceTypeForCarnivalResource(CarnivalResources _seasonResource)
	{
		return currentEvent.GetResourceTypeForCarnivalResource(_seasonResource);
	}

	public SerializableCarnival.Theme GetCanivalTheme()
	{
		return currentEvent.GetCarnival().GetTheme();
	}

	public int GetCarnivalSpinCost()
	{
		return currentEvent.GetCarnival().GetCarnivalSpinCost().quantity;
	}

	public string GetCombatDecorationPrefabPath()
	{
		string combatDecoration = null;

		if (currentEvent.ThereIsLiveMathes() && currentEvent.GetLiveMatchesType() == LiveMatchesType.RANDOM)
		{
			SerializableLiveMatchesRandom randomChain = (SerializableLiveMatchesRandom)currentEvent.GetLiveMatches();
			combatDecoration = randomChain.GetCombatDecoration();
		}

		return combatDecoration;
	}
    
    public List<ChestReward.ChestRewardInfo> GetInfoRewardsFromEventInCurrentStage()
    {
		List<ChestReward.ChestRewardInfo> listInfo = new List<ChestReward.ChestRewardInfo>();

		int leonidasAmount = 0;
		int minotaurAmount = 0;

		// Throws if the player has no data for this event, because stageIndex is read without a
		// null check.
		int _eventStageIndex = GameFSM.gameData.GetLiveEventData(currentEvent.GetEventDataID()).stageIndex;

		// The loop is inclusive, so stageIndex 2 inspects stages 0, 1 and 2 and collects their
		// special rewards in that order.
		for (int i = 0; i <= _eventStageIndex; i++)
		{
			SerializableChainedMatch.Stage _stage = currentEvent.GetChainedMatch().stages[i];
			if (_stage.hasSpecialReward)
			{
				ChestReward.ChestRewardInfo _reward = FixRewardForHeroTokens(_stage.specialReward, ref leonidasAmount, ref minotaurAmount);

				listInfo.Add(_reward);
			}
		}

		return listInfo;
    }

	public RewardsRegistry GetCurrentRewardFromEvent()
    {
		RewardsRegistry _rewardsRegistry = null;

		var _eventData = GameFSM.gameData.GetLiveEventData(currentEvent.GetEventDataID());

		if (_eventData.hasRewardToBeClaimed)
		{
			List<ChestReward.ChestRewardInfo> list = GetInfoRewardsFromEventInCurrentStage();

			_rewardsRegistry = GetRewardsEventFromRewardsInfo(list);
		}

		return _rewardsRegistry;
	}

	/// <summary>
	/// Returns null for an empty list or when every generated registry is null or holds zero
	/// rewards. Otherwise the first non-empty registry absorbs the later ones through Merge.
	/// </summary>
	public RewardsRegistry GetRewardsEventFromRewardsInfo(List<ChestReward.ChestRewardInfo> _list)
    {
		RewardsRegistry finalRewardRegistry = null;
		int metalevelTweaked = GameFSM.gameData.GetFightersTweakedMetalevel();

		for (int i = 0; i < _list.Count; i++)
        {
			RewardsRegistry rewardsRegistry = GameFSM.Instance.prefabs.chestRewardGenerator.GenerateReward
									(_list[i], metalevelTweaked, string.Empty, false, true);

			if (rewardsRegistry != null && rewardsRegistry.GetTotalNumberOfRewards(true) != 0)
			{
				if (finalRewardRegistry == null)
				{
					finalRewardRegistry = rewardsRegistry;
				}
				else
				{
					finalRewardRegistry.Merge(rewardsRegistry);
				}
			}

		}

		return finalRewardRegistry;
	}

	/// <summary>
	/// Unusable hero tokens are zeroed in the guaranteed-resources list, whose entries are shared
	/// with the reward that was passed in. Their value moves into hardCoinsContent instead.
	/// </summary>
	public ChestReward.ChestRewardInfo FixRewardForHeroTokens(ChestReward.ChestRewardInfo _reward, ref int _prevLeonidas, ref int _prevMinotaur)
	{
		ChestReward.ChestRewardInfo _temp = _reward;

		List<ChestReward.ResourceAndQuantity> _guaranteeResources = _temp.guaranteeResources;

		for(int i = 0; i < _guaranteeResources.Count; i++)
		{
			// Tokens are matched by substring in the resource name; non-token resources are left
			// untouched.
			if(_guaranteeResources[i].reward.Contains("Token"))
			{
				bool _canReceiveToken = true;

				if (_guaranteeResources[i].reward.Contains("Leonidas"))
				{
					_canReceiveToken = CheckHeroTokenCanBeReceived(_guaranteeResources[i].reward);
				}
				else
				{
					_canReceiveToken = CheckHeroTokenCanBeReceived(_guaranteeResources[i].reward);
				}

				if(!_canReceiveToken)
                {
					// For example, 3 blocked tokens with a conversion rate of 10 add 30 hard coins
					// before the token quantity is set to 0.
					_temp.hardCoinsContent += _guaranteeResources[i].quantity * heroTokensToHardCoinsConversion;
					_guaranteeResources[i].quantity = 0;
				}
			}
		}

		return _temp;
	}

	public bool CheckHeroTokenCanBeReceived(string _resourceName)
	{
		bool _canReceive = true;

		// Names are tested in this order, so a name containing both "Leonidas" and "Minotauro"
		// uses the Leonidas rule. A token matching none of the three names can always be received.
		if (_resourceName.Contains("Leonidas"))
		{
			_canReceive = !FighterManager.Instance.heroesUnlocks.HasAllHeroesUnlocks();
		}
		else if (_resourceName.Contains("Minotauro"))
		{
			_canReceive = !FighterManager.Instance.heroesUnlocks.HasAllCriaturesUnlocks();
		}
		else if (_resourceName.Contains("Xena"))
		{
			_canReceive = !FighterManager.Instance.heroesUnlocks.HasXenaUnlock();
		}

		return _canReceive;
	}
}
