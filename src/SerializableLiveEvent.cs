/*
 * Holds one live event's configuration, read from JSON and from Unity serialization, together with
 * linked carnival, chained match and live matches objects that are excluded from JSON and attached
 * afterwards through setters. The event dates are also excluded from JSON and must be supplied
 * through SetDates before the time checks mean anything. Stage lookups use the HQ level the player
 * had when joining, read from saved live event data keyed by this event's id. Prerequisite checks
 * and IsValid inspect the configured fields and report problems through out or ref strings.
 */
using System;
using UnityEngine;
using Newtonsoft.Json;

[Serializable]
public class SerializableLiveEvent : CollectionEntry
{
    public const string PRE_REQUIREMENT_HQ_LEVEL_ERROR = "PRE_REQUIREMENT_HQ_LEVEL_ERROR_KEY";

    /// <summary>
    /// An unset DateTime is DateTime.MinValue, so until SetDates runs, CanBePreviewed, HasStarted
    /// and HasFinished all return true.
    /// </summary>
    [JsonIgnore]
    public DateTime PreviewDateTime
    {
        get;
        private set;
    }

    [JsonIgnore]
    public DateTime StartDateTime
    {
        get;
        private set;
    }

    [JsonIgnore]
    public DateTime EndDateTime
    {
        get;
        private set;
    }

    public bool CanBeReplayed
    {
        get
        {
            return m_canBeReplayed;
        }
    }

    public bool CanBePreviewed()
    {
        // Uses server time rather than the device clock, so each of these checks is an inclusive
        // comparison against the stored date.
        return TimeManager.Instance.GetServerTime() >= PreviewDateTime;
    }

    public bool HasStarted()
    {
        return TimeManager.Instance.GetServerTime() >= StartDateTime;
    }

    public bool HasFinished()
    {
        return TimeManager.Instance.GetServerTime() >= EndDateTime;
    }

    public GFFResourcesCollection[] GetExtraResourcestoAllCombats()
    {
        return m_extraFixedRewardsAllMatches;
    }

    public string GetId()
    {
        return this.id;
    }

    public string GetEventDataID()
    {
        // The key changes whenever the end date changes, so a rescheduled run of the same event id
        // gets its own saved data. The date is written in the invariant culture, so the key stays
        // the same whatever the device culture.
        return string.Format("{0}_{1}", GetId(), EndDateTime.ToString(System.Globalization.CultureInfo.InvariantCulture));
    }

    public string GetTag()
    {
        return m_tag;
    }

    public string GetTitleKey()
    {
        return m_titleKey;
    }

    public string GetDescKey()
    {
        return m_descKey;
    }

    public string GetInfoKey()
    {
        return m_infoKey;
    }

    public string GetImgUrl()
    {
        return m_imageUrl;
    }

    public string GetCityButtonPath()
    {
        return m_cityPrefabButtonPath;
    }

    /// <summary>
    /// Whitelist that IsValid checks the extra all-match rewards against.
    /// </summary>
    private ResourceTypes[] validAllMatchesResource =
    {
        ResourceTypes.CORINTH_CURRENCY,
        ResourceTypes.ATHENS_CURRENCY,
        ResourceTypes.CLASSIC_CURRENCY,
        ResourceTypes.VENICE_CURRENCY,
        ResourceTypes.VIKING_CURRENCY,
        ResourceTypes.EGYPTIAN_CURRENCY,
        ResourceTypes.FACTION_RED_CURRENCY,
        ResourceTypes.FACTION_BLUE_CURRENCY,
        ResourceTypes.FACTION_GREEN_CURRENCY,
        ResourceTypes.FACTION_PINK_CURRENCY,
        ResourceTypes.RWB_MEDALS,
        ResourceTypes.FEUD_MEDALS_BLUE,
        ResourceTypes.FEUD_MEDALS_RED,
        ResourceTypes.EASTER_CURRENCY,
        ResourceTypes.SPOOKY_CURRENCY,
    };


    /// <summary>
    /// Editor-only notes; JsonIgnore keeps them out of the JSON data.
    /// </summary>
    [SerializeField]
    [TextArea]
    [JsonIgnore]
    private string developerNotes;

    [SerializeField,JsonProperty]
    private LiveMatchesType m_liveMatchesType;

    [SerializeField, JsonProperty]
    private string m_titleKey;

    [JsonProperty, SerializeField]
    private string m_descKey;

    [SerializeField, JsonProperty]
    private string m_tag;

    [Header("Use for Hercules Event and explain it.")]
    [SerializeField, JsonProperty]
    private string m_infoKey;

    [JsonProperty, SerializeField]
    private bool m_canBeReplayed;

    [JsonProperty, SerializeField]
    private bool m_usedRandomSeed;

    /// <summary>
    ///  All the raids that can be run
    /// </summary>
    [JsonProperty, SerializeField, Header("0 for ilimited times")]
    private int m_lifeAttempts;

    /// <summary>
    /// The cost for the first raid
    /// </summary>
    [JsonProperty, SerializeField]
    private GFFResourcesCollection[] m_costForFirstPlay;

    /// <summary>
    /// The cost for the use more raids
    /// </summary>
    [JsonProperty, SerializeField]
    private GFFResourcesCollection[] m_costForPlay;

    /// <summary>
    /// Indexed by GetCostToContinue.
    /// </summary>
    [SerializeField, JsonProperty]
    private GFFResourcesCollection[] m_constForContinue;

    [JsonProperty, SerializeField]
    private string m_imageUrl;

    [JsonProperty, SerializeField]
    private string m_cityPrefabButtonPath;

    [JsonProperty, SerializeField]
    private string m_rouletteId;

    [JsonProperty, SerializeField]
    private string m_liveMatchesId;

    [JsonProperty, SerializeField]
    private int m_version;

    [JsonProperty, SerializeField]
    private EloConfiguration m_eloConfiguration;

    [JsonProperty, SerializeField]
    private GFFResourcesCollection[] m_extraFixedRewardsAllMatches;


    /// <summary>
    /// Checked by MeetPublicPreRequiremenets through MeetConditions.
    /// </summary>
    [JsonProperty, SerializeField]
    public PreRequiremenets[] m_publicPreRequeriemtns;

    /// <summary>
    /// Checked by MeetPrivatePreRequiremenets through MeetConditions.
    /// </summary>
    [JsonProperty, SerializeField]
    public PreRequiremenets[] m_privatePreRequeriemtns;

    [SerializeField, JsonIgnore,Header("Don't fill behind this point. It's autoconfigured")]
    private SerializableCarnival m_carnival;

    [SerializeField, JsonIgnore]
    private SerializableChainedMatch m_chainedMatch;

    [SerializeField, JsonIgnore]
    private SerializableLiveMatches m_liveMatches;

    public void SetDates(DateTime previewDate ,DateTime startDate, DateTime endDate)
    {
        PreviewDateTime = previewDate;
        StartDateTime = startDate;
        EndDateTime = endDate;
    }

    public int GetVersion()
    {
        return m_version;
    }

    /// <summary>
    /// Increments the serialized version by one, so 3 becomes 4.
    /// </summary>
    public void UpdateVersion()
    {
        m_version++;
    }

    /// <summary>
    /// A random seed uses local time and differs on every call. A fixed seed derives from the end
    /// date, so every player gets the same seed for one scheduled run. The cast keeps only the low
    /// 32 bits of the ticks; for example, ticks of 0x100000005 give a seed of 5.
    /// </summary>
    public int GetEventSeed()
    {
        int seed = 0;
        if (m_usedRandomSeed)
        {
            DateTime dateTimeNow = DateTime.Now;
            seed = (int)dateTimeNow.Ticks;
        }
        else
        {
            seed = (int)EndDateTime.Ticks;
        }

        return seed;
    }

    public int GetLiveAttemps()
    {
        return m_lifeAttempts;
    }

    public GFFResourcesCollection[] GetFirstCombatCost()
    {
        return m_costForFirstPlay;
    }

    public GFFResourcesCollection[] GetCombatCostToPlay()
    {
        return m_costForPlay;
    }

    /// <summary>
    /// The index must be within m_constForContinue, otherwise the array access throws.
    /// </summary>
    public GFFResourcesCollection GetCostToContinue(int index)
    {
        return m_constForContinue[index];
    }

    public EloConfiguration EloConfiguration
    {
        get
        {
            return m_eloConfiguration;
        }
    }


    #region Carnivals

    public string GetCarnivalId()
    {
        return m_rouletteId;
    }

    public void SetCarnival(SerializableCarnival carnival)
    {
        m_carnival = carnival;
    }

    public SerializableCarnival GetCarnival()
    {
        return m_carnival;
    }

    public bool ThereIsACanival()
    {
        return m_carnival != null && !string.IsNullOrEmpty(m_carnival.id);
    }

    /// <summary>
    /// The Ticket, NormalKey and SpecialKey cases need m_carnival to be set. The key cases take the
    /// type of the first resource in the carnival's chest purchase list, so that list must not be
    /// empty. Any other value returns HALLOWEEN_SPECIAL_TICKET.
    /// </summary>
    public ResourceTypes GetResourceTypeForCarnivalResource(CarnivalResources _seasonResource)
    {
        ResourceTypes type = ResourceTypes.HALLOWEEN_SPECIAL_TICKET;

        switch (_seasonResource)
        {
            case CarnivalResources.Ticket:

                type = m_carnival.GetCarnivalSpinCost().type;

                break;
            case CarnivalResources.NormalKey:

                type = m_carnival.GetSmallChestResourcesToBuy()[0].type;

                break;
            case CarnivalResources.SpecialKey:

                type = m_carnival.GetSpecialChestResourcesToBuy()[0].type;

                break;
            default:
                break;
        }
        return type;
    }
    #endregion

    #region ChainMatch

    public string GetLiveMatchesId()
    {
        return m_liveMatchesId;
    }

    public LiveMatchesType GetLiveMatchesType()
    {
        return m_liveMatchesType;
    }

    public void SetLiveMatches(SerializableLiveMatches liveMatches)
    {
        m_liveMatches = liveMatches;
    }

    public bool ThereIsLiveMathes()
    {
        return m_liveMatches != null && !string.IsNullOrEmpty(m_liveMatches.id);
    }

    /// <summary>
    /// Requires both a live matches entry with an id and a chained match whose stages are set.
    /// </summary>
    public bool ThereIsLiveMathesAndCanBePlayed()
    {
        return ThereIsLiveMathes() && GetChainedMatch() != null && GetChainedMatch().stages != null; 
    }

    public SerializableLiveMatches GetLiveMatches()
    {
        return m_liveMatches;
    }

    /// <summary>
    /// Needs saved live event data for this id and a chained match; the stage chosen depends on the
    /// HQ level recorded when the player joined.
    /// </summary>
    public SerializableChainedMatch.Stage GetStage(int _stageIndex)
    {
        LiveEventData leData = GameFSM.gameData.GetLiveEventData(this.id);
        SerializableChainedMatch.Stage stage = m_chainedMatch.GetStage(_stageIndex, leData.playerHqLevelWhenJoined);
        return stage;
    }

    /// <summary>
    /// Returns null instead of failing when no chained match has been attached through
    /// SetChainedMatch, which is what sets IsConfigured.
    /// </summary>
    public MatchSnapshot GenerateStageMatchSnapshot(int _stageIndex, MatchsFactory.GenerationDataForSnapshots _generationData= null)
    {
        MatchSnapshot matchSnapshot = null;
        if (m_chainedMatch != null && m_chainedMatch.IsConfigured)
        {
            LiveEventData leData = GameFSM.gameData.GetLiveEventData(this.id);
            matchSnapshot = m_chainedMatch.GenerateMatchSnapshot(_stageIndex, leData.playerHqLevelWhenJoined, _generationData);
        }

        return matchSnapshot;
    }

    public SerializableChainedMatch GetChainedMatch()
    {
        return m_chainedMatch;
    }

    /// <summary>
    /// Marks the passed object as configured, which GenerateStageMatchSnapshot requires.
    /// </summary>
    public void SetChainedMatch(SerializableChainedMatch chainedMatch)
    {
        m_chainedMatch = chainedMatch;
        m_chainedMatch.IsConfigured = true;
    }
    #endregion 

    #region PreRequirements
    /// <summary>
    /// preRequirementValue is the minimum HQ level for HQ_LEVEL, and preRequirementText is the
    /// tutorial id for TUTORIAL_COMPLETED.
    /// </summary>
    [Serializable]
    public class PreRequiremenets
    {
        public PreRequirementsTypes preRequirementType;
        public int preRequirementValue;
        public string preRequirementText;
    }

    public enum PreRequirementsTypes
    {
        NONE,
        HQ_LEVEL,
        VIP_PLAYER,
        DIVISION,
        TUTORIAL_COMPLETED,
    }

    
    /// <summary>
    /// A null array passes. Only the HQ_LEVEL and TUTORIAL_COMPLETED types are tested, and every
    /// other type passes. The loop condition stops at the first failure, so _error describes that
    /// failure only.
    /// </summary>
    private bool MeetConditions(PreRequiremenets[] _preRequirements, out string _error)
    {
        _error = null;
        bool result = true;
        for (int i = 0; result && _preRequirements != null && i < _preRequirements.Length; ++i)
        {
            PreRequiremenets preRequirement = _preRequirements[i];
            if (preRequirement.preRequirementType == PreRequirementsTypes.HQ_LEVEL)
            {
                int hqLevelPlayer = GameFSM.gameData.GetHqLevel();
                if (hqLevelPlayer< preRequirement.preRequirementValue)
                {
                    //1 whe HQ is incorrect, 4 when tutorial isn't completed
                    _error = RebornLocalization.Get(PRE_REQUIREMENT_HQ_LEVEL_ERROR, preRequirement.preRequirementValue.ToString());
                    result = false;
                }
            }
            else if(preRequirement.preRequirementType == PreRequirementsTypes.TUTORIAL_COMPLETED)
            {
                bool isTutorialCompleted = false;
                // With tutorials disabled, every tutorial requirement counts as met.
                if (GameFSM.Instance.enableTutorial)
                {
                    isTutorialCompleted = GameFSM.gameData.IsTutorialCompleted(preRequirement.preRequirementText);
                }
                else
                {
                    isTutorialCompleted = true;
                }
                
                if (!isTutorialCompleted)
                {
                    // A tutorial failure returns false with no error text.
                    _error = null;
                    result = false;
                }
            }
        }
        return result;

    }

    public bool MeetPublicPreRequiremenets(out string _error)
    {
        _error = null; 
        bool result = MeetConditions(m_publicPreRequeriemtns, out _error);
        return result;
    }

    public bool MeetPrivatePreRequiremenets(out string _error)
    {
        _error = null;
        bool result = MeetConditions(m_privatePreRequeriemtns, out _error);
        return result;
    }

    #endregion
    /// <summary>
    /// Appends messages to the caller's error string instead of replacing it, and each message is
    /// padded with spaces so that several messages stay readable. The result is true only when
    /// every check passes.
    /// </summary>
    public bool IsValid(ref string error)
    {

        bool bAux = true;

        bool bTitle = !string.IsNullOrEmpty(m_titleKey);
        bool bDesc = !string.IsNullOrEmpty(m_descKey);
        bool bCityButton = false;

        // An empty prefab path counts as valid; a non-empty path must resolve through
        // Resources.Load.
        if (!string.IsNullOrEmpty(m_cityPrefabButtonPath))
        {
            this.LoadOne<GameObject>(this.m_cityPrefabButtonPath, out bCityButton);
        }
        else
        {
            bCityButton = true;
        }

        bool bExtraResourcesQtyCorrect = true;
        // Fails on the first reward whose quantity is zero or negative.
        if (m_extraFixedRewardsAllMatches.Length > 0)
        {
            for (int i = 0; i < m_extraFixedRewardsAllMatches.Length; i++)
            {
                if (m_extraFixedRewardsAllMatches[i].quantity<=0)
                {
                    bExtraResourcesQtyCorrect = false;
                    break;
                }
            }
        }

        // Becomes true as soon as any one reward's type is in validAllMatchesResource, and an
        // empty reward list also passes.
        bool bAvailableResource = false;


        if (m_extraFixedRewardsAllMatches.Length > 0)
        {
            for (int i = 0; i < m_extraFixedRewardsAllMatches.Length; i++)
            {
                for (int j = 0; j < validAllMatchesResource.Length; j++)
                {
                    if (m_extraFixedRewardsAllMatches[i].type== validAllMatchesResource[j])
                    {
                        bAvailableResource = true;
                        break;
                    }
                }
            }
        }
        else
        {
            bAvailableResource = true;
        }

        if (!bTitle)
        {
            error += " The Title key is empty ";
        }

        if (!bDesc)
        {
            error += " The Desc key is empty ";
        }

        if (!bCityButton)
        {
            error += " The city button prefab doesn't exist ";
        }

        if (bExtraResourcesQtyCorrect==false)
        {
            error += " The extra reward for all matches has quantity 0 ";
        }

        if (bAvailableResource == false)
        {
            error += " The extra reward for all matches type is not include in the game ";
        }
        
        bAux = bCityButton && bDesc && bExtraResourcesQtyCorrect && bTitle && bAvailableResource;
        return bAux;
        
    }

    #region utils
    /// <summary>
    /// Reports success as false when Resources.Load finds nothing at the path; IsValid uses only
    /// that flag.
    /// </summary>
    private T LoadOne<T>(string _path, out bool success) where T : UnityEngine.Object
    {
        success = true;
        T prefab = Resources.Load<T>(_path);
        if (prefab == null)
        {
            success = false;
        }
        return prefab;

    }
    #endregion
}
