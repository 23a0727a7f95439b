/*
 * Sorts single-player live events into preview, active and finished lists, and works out the
 * rewards their stages grant. Every placement goes through RegisterEvent. It skips ids listed as
 * inactive, configures the event for an HQ level through ConfigureEventAndSave, then files it as
 * finished, else started, else previewable. Update runs it again about once a second for preview
 * and active events whose times have passed. Rewards collect the special rewards of every stage up
 * to the player's current one, cut hero tokens to what the hero still needs, pay the excess as
 * hard coins and merge everything into one RewardsRegistry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class SinglePlayerEventsManager : MonoBehaviour
{
    /// <summary>
    /// Prefix put in front of each event's imgUrl when GetEventImage requests the image.
    /// </summary>
    static string DOWNLOAD_SERVER_URL = "gladiators-heroes/";

    public static event Action OnAllSinglePlayerEventRegister;

    /// <summary>
    /// Set in Awake and set back to null in OnDestroy, so it holds the most recently awakened
    /// instance.
    /// </summary>
    public static SinglePlayerEventsManager Instance { get; private set; }

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // The development event is also registered again when online initialization fires.
        // UpdateOrAdd replaces entries by id, so the second registration overwrites the first
        // instead of duplicating it.
        AddDevelopmentEvent();
    }

    void OnEnable()
    {
        GameFSM.OnOnlineInitialized += GameFSM_OnOnlineInitialized;
    }

    private void GameFSM_OnOnlineInitialized()
    {
        // The handler removes itself, so each subscription made in OnEnable triggers at most one
        // re-registration.
        GameFSM.OnOnlineInitialized -= GameFSM_OnOnlineInitialized;
        AddDevelopmentEvent();
    }

    void OnDestroy()
    {
        Instance = null;
    }

    void Update()
    {
        // The time checks run only once timeCounter reaches one second. The counter is then reset
        // to zero and any overshoot is dropped, so at 60 fps the lists are checked about every 60
        // frames.
        if (timeCounter >= 1f)
        {
            timeCounter = 0f;

            for (int i = 0; i < previewEvents.Count; i++)
            {
                SerializableSinglePlayerEvent currentEvent = previewEvents[i];

                if (currentEvent.HasStarted())
                {
                    previewEvents.RemoveAt(i);
                    // Stepping back one index keeps the element that moved into slot i from being
                    // skipped. An event whose id is in inactiveEvents is removed here and
                    // RegisterEvent then discards it, so it ends up in no list.
                    i--;

                    // Configuration is skipped because the event was configured when it was first
                    // registered. RegisterEvent checks HasFinished first, so an event that has
                    // already ended goes straight to finishedEvents.
                    RegisterEvent(currentEvent, false);
                }
            }

            //Searching for events that has finished to put it in their corresponding list
            for (int i = 0; i < activeEvents.Count; i++)
            {
                SerializableSinglePlayerEvent currentEvent = activeEvents[i];

                if (currentEvent.HasFinished())
                {
                    activeEvents.RemoveAt(i);
                    i--;

                    RegisterEvent(currentEvent, false);
                }
            }
        }
        timeCounter += Time.deltaTime;
    }

    /// <summary>
    /// The lists are searched as preview, then active, then finished. The first list holding the id
    /// wins, and the result is null if none does.
    /// </summary>
    public SerializableSinglePlayerEvent SearchEventInAllLists(string _eventId)
    {
        SerializableSinglePlayerEvent foundEvent = null;

        //NO CAMBIAR EL ORDEN DE LAS LLAMADAS
        foundEvent = SearchEvent(_eventId, previewEvents);

        if (foundEvent == null)
            foundEvent = SearchEvent(_eventId, activeEvents);

        if (foundEvent == null)
            foundEvent = SearchEvent(_eventId, finishedEvents);

        return foundEvent;
    }

    /// <summary>
    /// Searches only activeEvents. When nothing is found it logs an error and returns null.
    /// </summary>
    public SerializableSinglePlayerEvent SearchActiveEvent( string _eventId )
    {
        SerializableSinglePlayerEvent foundEvent = SearchEvent( _eventId, activeEvents, true );

        return foundEvent;
    }

    /// <summary>
    /// Linear search by GetId that stops at the first match.
    /// </summary>
    SerializableSinglePlayerEvent SearchEvent(string _eventId, List<SerializableSinglePlayerEvent> _collection, bool _showError = false )
    {
        SerializableSinglePlayerEvent foundEvent = null;

        for (int i = 0; i < _collection.Count; i++)
        {
            if (_collection[i].GetId() == _eventId)
            {
                foundEvent = _collection[i];
                break;
            }
        }

        if (foundEvent == null && _showError)
        {
            Debug.LogError($"Event not found! Event Id: { _eventId }.");
        }

        return foundEvent;
    }

    public bool ThereIsAnActiveSinglePlayerEvent()
    {
        return activeEvents.Count > 0;
    }

    public bool ThereIsAPreviewSinglePlayerEvent()
    {
        return previewEvents.Count > 0;
    }

    /// <summary>
    /// This method requests the images of all the events
    /// </summary>
    public IEnumerator GetImagesFromAllEvents()
    {
        // Takes a snapshot of all events, so events registered after this point are neither
        // requested nor counted.
        var eventsList = GetAllEvents();
        int eventCount = eventsList.Count;
        for (int i = 0; i < eventCount; i++)
        {
            GetEventImage( eventsList[i] );
        }

        // The flag is set only once every requested image has been downloaded.
        while (eventCount > donwloadedImagesCount)
            yield return null;
        GameFSM.Instance.downloadContentState.allSinglePlayerEventsImagesDownloaded = true;
    }

    public void GetEventImage(SerializableSinglePlayerEvent _singlePlayerEvent)
    {
        ImageDownloader.Instance.GetImage(DOWNLOAD_SERVER_URL + _singlePlayerEvent.imgUrl, ImagedDonwloaded, true);
    }

    /// <summary>
    /// The texture is ignored. Each callback only increases the count that GetImagesFromAllEvents
    /// waits on.
    /// </summary>
    public void ImagedDonwloaded(Texture2D _image)
    {
        donwloadedImagesCount++;
    }

    /// <summary>
    /// Returns a new list in active, finished, preview order. Adding to or removing from it leaves
    /// the manager's lists unchanged, but the events themselves are shared.
    /// </summary>
    public List<SerializableSinglePlayerEvent> GetAllEvents()
    {
        var allEvents = new List<SerializableSinglePlayerEvent>();
        allEvents.AddRange(activeEvents);
        allEvents.AddRange(finishedEvents);
        allEvents.AddRange(previewEvents);

        return allEvents;
    }

    /// <summary>
    /// Copies the allEvents list that RegisterAllEvent fills. It is separate from the three state
    /// lists.
    /// </summary>
    public List<SerializableSinglePlayerEvent> GetAllServerEvents()
    {
        var allEvents = new List<SerializableSinglePlayerEvent>();
        allEvents.AddRange(this.allEvents);

        return allEvents;
    }

    public RewardsRegistry GetCurrentRewardFromEvent(string _eventId, bool _claimReward = false)
    {
        RewardsRegistry reward = null;

        // Expects live data to exist for the id, because eventData is used without a null check.
        LiveEventData eventData = GameFSM.gameData.GetLiveEventData(_eventId);
        if (eventData.hasRewardToBeClaimed)
        {
            SerializableSinglePlayerEvent singlePlayerEvent = SearchEventInAllLists(_eventId);
            if (singlePlayerEvent != null)
            {
                List<ChestReward.ChestRewardInfo> rewards =
                    GetInfoRewardsFromEventInCurrentStage(GetEventFromId(_eventId), GameFSM.gameData.GetCurrentStageByEventId(_eventId));
                reward = GetRewardsEventFromRewardsInfo(rewards);
            }                
        }

        // Claiming stores the reward and marks the event claimed even when no reward was built, in
        // which case the stored reward is null.
        if (_claimReward)
        {
            GameFSM.gameData.StorePendingReward(reward);
            eventData.hasRewardToBeClaimed = false;
            eventData.isClaimed = true;
        }
        
        return reward;
    }

    public SerializableSinglePlayerEvent GetEventFromId(string _eventId)
    {
        SerializableSinglePlayerEvent serializableEvent = null;
        var allEvents = GetAllEvents();
        // The loop does not stop at a match, so the last event with the id in active, finished,
        // preview order is returned.
        for (int i = 0; i < allEvents.Count; ++i)
        {
            if (allEvents[i].GetId() == _eventId)
            {
                serializableEvent = allEvents[i];
            }
        }

        return serializableEvent;
    }

    public RewardsRegistry GetRewardsEventFromRewardsInfo(List<ChestReward.ChestRewardInfo> _list)
    {
        RewardsRegistry rewardsRegistryFinal = null;
        // The same tweaked meta level is used to generate every reward in the list.
        var metaLevelTweaked = GameFSM.gameData.GetFightersTweakedMetalevel();

        for (int i = 0; i < _list.Count; i++)
        {
            RewardsRegistry rewards =
                GameFSM.Instance.prefabs.chestRewardGenerator.GenerateReward(_list[i], metaLevelTweaked, string.Empty, false, true);

            // Rewards that are null or empty are skipped. If every entry is skipped, or the list
            // is empty, the method returns null.
            if (rewards == null || rewards.GetTotalNumberOfRewards(true) == 0)
                continue;

            if (rewardsRegistryFinal == null)
            {
                // The first non-empty registry becomes the result, and each later one is merged
                // into that same object.
                rewardsRegistryFinal = rewards;
            }
            else
            {
                rewardsRegistryFinal.Merge(rewards);
            }
        }

        return rewardsRegistryFinal;
    }

    public List<ChestReward.ChestRewardInfo> GetInfoRewardsFromEventInCurrentStage(SerializableSinglePlayerEvent _singlePlayerEvent, int _currentStage)
    {
        List<ChestReward.ChestRewardInfo> rewards = new List<ChestReward.ChestRewardInfo>();

        // Running totals of tokens granted by earlier stages, so that each stage's cap takes them
        // into account. If the hero needs 10 and the player has 6, a stage giving 3 fits fully. A
        // later stage giving 3 then fits only 1, and the other 2 become hard coins.
        int prevLeonidas = 0;
        int prevMinotaur = 0;

        for (int i = 0; i <= _currentStage; i++)
        {
            // _currentStage must be a valid index into stages.
            SerializableChainedMatch.Stage chainedMatchStage = _singlePlayerEvent.chainedMatches.stages[i];

            if (chainedMatchStage.hasSpecialReward)
            {
                ChestReward.ChestRewardInfo chestRewardInfo = FixRewardForHeroTokens(chainedMatchStage.specialReward, ref prevLeonidas, ref prevMinotaur);

                rewards.Add(chestRewardInfo);
            }
        }

        return rewards;
    }

    public SerializableSinglePlayerEvent GetNewEvent()
    {
        SerializableSinglePlayerEvent newEvent = null;

        LiveEventData joinedEventData = null;

        // search for event to join
        for(int i = 0; i < previewEvents.Count; i++)
        {
            // Takes the first preview event marked new.
            joinedEventData = GameFSM.gameData.GetLiveEventData(previewEvents[i].id);

            if (joinedEventData != null && joinedEventData.isNew)
            {
                newEvent = previewEvents[i];
                break;
            }
        }

        // search for active event
        for(int i = 0; i < activeEvents.Count; i++)
        {
            // Any active event marked new replaces the preview choice, so active events win. The
            // result is null if no event is marked new.
            LiveEventData activeEventData = GameFSM.gameData.GetLiveEventData(activeEvents[i].id);

            if(activeEventData != null && activeEventData.isNew)
            {
                newEvent = activeEvents[i];
                break;
            }
        }

        return newEvent;
    }

    public bool IsSinglePlayerEventCompleted(SerializableSinglePlayerEvent _event, SinglePlayerEventData _eventData)
    {
        bool completed = false;

        LiveEventData liveData = GameFSM.gameData.GetLiveEventData(_event.id);
        if (liveData != null)
        {
            // The event counts as completed once the stored stage is no less than the index
            // GetNextStageIndex returns, which uses the HQ level recorded at joining. It returns
            // false when no live data exists.
            int maxReachableStage = _event.chainedMatches.GetNextStageIndex(_eventData.stageIndex, liveData.playerHqLevelWhenJoined);
            if (_eventData.stageIndex >= maxReachableStage)
            {
                completed = true;
            }
        }

        return completed;
    }

    public void SetSinglePlayerEventStage(string _eventId, int _stage)
    {
        LiveEventData liveEventData = GameFSM.gameData.GetLiveEventData(_eventId);
        // Assumes live data exists for the id.
        liveEventData.stageIndex = _stage;
    }

    public void ManuallyRegisterConfiguredEvent(SerializableSinglePlayerEvent _configuredSinglePlayerEvent)
    {
        // Entries are unique by id. ClearEventsCollection keeps events listed here.
        if (!manuallyRegisteredEvents.Exists(x => x.GetId() == _configuredSinglePlayerEvent.GetId()))
        {
            manuallyRegisteredEvents.Add(_configuredSinglePlayerEvent);
        }

        // Registers the event without configuring it.
        RegisterEvent(_configuredSinglePlayerEvent, false);
    }

    void AddDevelopmentEvent()
    {
        // Only debug builds or builds with the developer menu enabled get the development event.
        if (Debug.isDebugBuild || DeveloperMenu.DeveloperMenuEnabled)
        {
            if (developmentSinglePlayerEvent != null)
            {
                RegisterEvent(developmentSinglePlayerEvent.serializableEventTemplate, true, true);
            }
        }
    }

    void RegisterEvent(SerializableSinglePlayerEvent _event, bool _configurationNeeded, bool _developmentEvent = false)
    {
        // Ids in inactiveEvents are ignored before any configuration is done.
        if (GameFSM.gameData.inactiveEvents.ContainsKey(_event.GetId()))
            return;

        bool configured = ConfigureEventAndSave(_event, _configurationNeeded);
        if (!configured)
            return;

        // The event goes into exactly one list, finished first. An event that is not yet
        // previewable is stored nowhere, and Update only scans the preview and active lists.
        if (_event.HasFinished())
        {
            UpdateOrAdd(_event, finishedEvents);
        }
        else if (_event.HasStarted())
        {
            UpdateOrAdd(_event, activeEvents);
        }
        else if (_event.CanBePreviewed())
        {
            UpdateOrAdd(_event, previewEvents);
        }
    }

    void RegisterAllEvent(SerializableSinglePlayerEvent _event, bool _developmentEvent = false)
    {
        // Always configures. A successful event is appended to allEvents without checking for an
        // existing id or for inactiveEvents.
        bool configured = ConfigureEventAndSave(_event, true);

        if(configured)
            allEvents.Add(_event);
    }

    bool ConfigureEventAndSave(SerializableSinglePlayerEvent _event, bool _configure)
    {
        var id = _event.GetId();

        bool newEvent = GameFSM.gameData.IsEventAlreadyAdded(id);

        var currentPlayerHq = 0;
        // When the event is already added, the HQ level stored at joining is used, so a player who
        // joined at HQ 5 and is now HQ 7 still gets the event configured for 5. Otherwise the
        // current HQ level is used.
        if (newEvent)
        {
            LiveEventData data = GameFSM.gameData.GetLiveEventData(id);
            currentPlayerHq = data.playerHqLevelWhenJoined;
        }
        else
        {
            currentPlayerHq = GameFSM.gameData.GetHqLevel();
        }

        bool hasBeenConfigured = false;
        if (_configure)
            hasBeenConfigured = singlePlayerEventConfigurator.ConfigureEvent(_event, currentPlayerHq);
        else
            hasBeenConfigured = true;

        if (hasBeenConfigured)
        {
            LiveEventData liveEventData = GameFSM.gameData.GetLiveEventData(id);
            // Zero is treated as not yet recorded, so the joining HQ level is written once and
            // then kept.
            if (liveEventData != null && liveEventData.playerHqLevelWhenJoined == 0)
            {
                liveEventData.SetHqLevelForThisEvent(currentPlayerHq);
            }
        }

        return hasBeenConfigured;
    }

    /// <summary>
    /// Replaces the entry with the same id in place, keeping its position, or appends the event
    /// when no entry has that id.
    /// </summary>
    void UpdateOrAdd(SerializableSinglePlayerEvent _event, List<SerializableSinglePlayerEvent> _collection)
    {
        int foundIndex = -1;

        for (int i = 0; i < _collection.Count; i++)
        {
            if (_collection[i].GetId() == _event.GetId())
            {
                foundIndex = i;
                break;
            }
        }

        if (foundIndex == -1)
        {
            _collection.Add(_event);
        }
        else
        {
            _collection[foundIndex] = _event;
        }
    }

    void ClearEventsCollection( List< SerializableSinglePlayerEvent > _collection )
    {
        // With no manually registered events the list is emptied. Otherwise only entries whose id
        // matches a manual event are kept.
        if (manuallyRegisteredEvents.Count == 0)
        {
            _collection.Clear();
        }
        else
        {
            _collection.RemoveAll(x => !manuallyRegisteredEvents.Exists(y => y.GetId() == x.id));
        }
    }

    public bool CheckHeroTokenCanBeReceived(string _resourceName, int _quantityToAdd, ref int _quantityAdded, int _prevQuantity)
    {
        HeroFigtherSO hero = null;
        // The hero is chosen by a substring of the resource name, and only two heroes are
        // recognized.
        if (_resourceName.Contains("Leonidas"))
        {
            hero = FighterManager.Instance.heroesUnlocks.GetHeroByName("LEONIDAS_NAME");
        }
        else if (_resourceName.Contains("Minotauro"))
        {
            hero = FighterManager.Instance.heroesUnlocks.GetHeroByName("MINOTAURO_NAME");
        }

        // An unlocked hero returns false at once and leaves _quantityAdded unchanged. The caller
        // then converts the whole quantity to hard coins.
        if (hero.isUnlocked())
        {
            return false;
        }

        // Only the first unlock cost entry decides which token type is counted and how many tokens
        // are needed.
        ResourceTypes heroToken = hero.costToUnlockByResources[0].type;
        var tokenQuantity = GFFResourcesManager.Instance.GetResource(heroToken, true) + _prevQuantity;
        var heroTokenRequiredToken = hero.costToUnlockByResources[0].quantity;

        bool hasCapacity = true;
        // Tokens are added one at a time while the total stays below the requirement. Needing 10
        // and holding 7, adding 3 gives 3 added and returns true. Holding 9 instead gives 1 added
        // and returns false. Adding zero tokens returns true.
        for (int i = 0; i < _quantityToAdd; ++i)
        {
            hasCapacity = tokenQuantity < heroTokenRequiredToken;
            if (hasCapacity)
            {
                tokenQuantity++;
                // The value is incremented rather than assigned, so the caller must pass it in as
                // 0.
                _quantityAdded = _quantityAdded + 1;
            }
        }

        return hasCapacity;
    }

    public ChestReward.ChestRewardInfo FixRewardForHeroTokens(ChestReward.ChestRewardInfo _reward, ref int _prevLeonidas, ref int _prevMinotaur)
    {
        // A copy: the stage's reward as configured stays whole for the next reckoning.
        ChestReward.ChestRewardInfo chestRewardInfo = JsonUtility.FromJson<ChestReward.ChestRewardInfo>(JsonUtility.ToJson(_reward));
        List<ChestReward.ResourceAndQuantity> resourcesList = chestRewardInfo.guaranteeResources;

        for (int j = 0; j < resourcesList.Count; j++)
        {
            // Reset for each resource entry, so the counts from one entry never carry into the
            // next.
            int quantityFixed = 0;

            if (resourcesList[j].reward.Contains("Token"))
            {
                bool hasCapacity = true;

                if (resourcesList[j].reward.Contains("Leonidas"))
                {
                    hasCapacity = CheckHeroTokenCanBeReceived(resourcesList[j].reward, resourcesList[j].quantity, ref quantityFixed, _prevLeonidas);
                    // The running total grows only by the tokens that fit, not by the amount the
                    // stage configured.
                    _prevLeonidas = _prevLeonidas + quantityFixed;
                }
                else
                {
                    hasCapacity = CheckHeroTokenCanBeReceived(resourcesList[j].reward, resourcesList[j].quantity, ref quantityFixed, _prevMinotaur);
                    _prevMinotaur = _prevMinotaur + quantityFixed;
                }


                //si no se ha podido alcanzar la cantidad de tokens de golpe
                if (!hasCapacity)
                {
                    // Only the part that did not fit is paid out: configured 3 with 1 fitting adds
                    // 2 times the conversion rate in hard coins.
                    int hsToAdd = resourcesList[j].quantity - quantityFixed;

                    chestRewardInfo.hardCoinsContent += hsToAdd * heroTokensToHardCoinsConversion;
                }

                // The token quantity is cut to what actually fits, and it is 0 if the hero is
                // already unlocked.
                resourcesList[j].quantity = quantityFixed;
            }
        }

        return chestRewardInfo;
    }
}
