using UnityEngine;
using System;
using GameSparks.RT;

/// <summary>
/// Represents a serializable single player event (for MVP present in XmlBase and for PoC in VPS).
/// </summary>
[System.Serializable]
public class SerializableSinglePlayerEvent : CollectionEntry
{
    /// <summary>
    /// Localization key for the HQ level message; the required level is passed in as its argument.
    /// </summary>
    public const string PRE_REQUIREMENT_HQ_LEVEL_ERROR = "PRE_REQUIREMENT_HQ_LEVEL_ERROR_KEY";

    [Newtonsoft.Json.JsonIgnore]
    [TextArea] public string developerNotes;

    public string previewDateString;
    public string startDateString;
    public string endDateString;

    /// <summary>
    /// Date in epoch time
    /// </summary>
    public long previewDate;
    
    /// <summary>
    /// Date in epoch time
    /// </summary>
    public long expiredDate;
    
    public string titleKey;
    public string descriptionKey;

    public int fixedSeed = 0; // random seed

    public string imgUrl;
    public string cityButtonPrefabPath;
    public string worldMapPrefabPath;

    public FighterClassRestrictionsSV[] fighterClassRestrictions;

    public string eventSkinColorOverride; // optional

    public SerializableChainedMatch chainedMatches;

    public BonusType[] specialBonuses;
    /// <summary>
    /// Pre-Requiremenets are used in the UI to show locked status preventing a player from playing the event
    /// </summary>
    public PreRequiremenets[] publicPreRequeriemtns;

    public enum BonusType
    {
        None = 0,
        DoubleXP = 1, //Events gives x2 XP gain
        DougleReward = 2 //Event gives x2 Match rewards
    }

    public enum PreRequirementsTypes
    {
        NONE = 0,
        //VPS Checks - not "cheatable"
        HQ_LEVEL = 1,
        VIP_PLAYER = 2,
        DIVISION = 3,
        
        //PlayerPrefs Checks - Mostly used for tutorial. "Cheatable", only work because 
        //tutorial/HQ upgrades will be played first and they do mandatory Server Syncs after playing
        TUTORIAL_COMPLETED = 4,
    }

    /// <summary>
    /// Pre-Requiremenets are used in the UI to show locked status preventing a player from playing the event
    /// the check is entirely done via VPS using the rules in the Event Server SO
    /// </summary>
    [System.Serializable]
    public class PreRequiremenets
    {
        public PreRequirementsTypes preRequirementType;
        
        public int preRequirementValue;
        public string preRequirementText;
    }

    /// <summary>
    /// Pre-Requiremenets are used in VPS, they can not be checked by the client
    /// </summary>
    public PreRequiremenets[] privatePreRequeriemtns;
    public SerializableSinglePlayerEvent()
    {
    }

    public string GetId()
    {
        return id;
    }

    [Newtonsoft.Json.JsonIgnore]
    public DateTime PreviewDateTime { get; private set; }

    [Newtonsoft.Json.JsonIgnore]
    public DateTime StartDateTime { get; private set; }

    [Newtonsoft.Json.JsonIgnore]
    public DateTime EndDateTime { get; private set; }

    [Newtonsoft.Json.JsonIgnore]
    public DateTime ExpireDateTime { get; private set; }

    /// <summary>
    /// All four checks use server time and are inclusive, so each is true from the exact configured
    /// instant; the DateTime values are defaults until ConfigureDates has parsed them.
    /// </summary>
    public bool CanBePreviewed()
    {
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

    public bool HasExpired()
    {
        return TimeManager.Instance.GetServerTime() >= ExpireDateTime;
    }

    public SerializableChainedMatch.Stage GetStage(int _stageIndex)
    {
        // Expects live data for this id to exist already; the player must have joined before
        // stages are requested.
        var liveData = GameFSM.gameData.GetLiveEventData(id);
        // The stage is scaled to the HQ level stored when the player joined, not the current
        // level, so difficulty stays the same across level-ups during the event.
        var stage = chainedMatches.GetStage(_stageIndex, liveData.playerHqLevelWhenJoined);

        return stage;
    }

    public BaseMatch GetStageBaseMatch(int _stageIndex)
    {
        // Unlike GenerateStageMatchSnapshot, this does not guard against chainedMatches being
        // null.
        if (!this.chainedMatches.IsConfigured)
        {
            return null;
        }
        return this.chainedMatches.GetConfiguredMatch(_stageIndex);
    }

    /// <summary>
    /// Mass generating match detailed match data by request is most useful for arena and mass generation of match stages
    /// </summary>
    public MatchSnapshot GenerateStageMatchSnapshot(int _stageIndex, MatchsFactory.GenerationDataForSnapshots _generationData=null)
    {
        // Returns null when nothing is configured, before any live data lookup.
        if (this.chainedMatches == null || !this.chainedMatches.IsConfigured)
        {
            return null;
        }
        var liveData = GameFSM.gameData.GetLiveEventData(id);
        var matchSnapshot = this.chainedMatches.GenerateMatchSnapshot(_stageIndex, liveData.playerHqLevelWhenJoined, _generationData);

        return matchSnapshot;
    }
 
    public bool MeetPublicPreRequiremenets(out string _error)
    {
        _error = null;
        var result = MeetConditions(publicPreRequeriemtns, out _error);
        return result;
    }

    public bool MeetPrivatePreRequiremenets(out string _error)
    {
        _error = null;
        var result = MeetConditions(privatePreRequeriemtns, out _error);
        return result;
    }

    private bool MeetConditions(PreRequiremenets[] _preRequirements, out string _error)
    {
        bool evaluation = true;

        
        _error = null;

        // A null array counts as no requirements and the event passes.
        if (_preRequirements != null)
        {
            for (int i = 0; i < _preRequirements.Length; ++i)
            {
                var requirement = _preRequirements[i];
                
                // Only HQ_LEVEL and TUTORIAL_COMPLETED are evaluated here; any other type is
                // skipped and leaves the result true.
                if (requirement.preRequirementType == PreRequirementsTypes.HQ_LEVEL)
                {
                    int itsHqLevel = GameFSM.gameData.GetHqLevel();
                    if (itsHqLevel < requirement.preRequirementValue)
                    {
                        // The HQ level check is strict: with a required value of 10, level 9 fails
                        // and level 10 passes.
                        _error = RebornLocalization.Get(PRE_REQUIREMENT_HQ_LEVEL_ERROR, requirement.preRequirementValue.ToString());
                        evaluation = false;
                    }
                }
                else if (requirement.preRequirementType == PreRequirementsTypes.TUTORIAL_COMPLETED)
                {
                    bool tutorialSeen = false;

                    // With the tutorial disabled every TUTORIAL_COMPLETED requirement counts as
                    // met.
                    if (GameFSM.Instance.enableTutorial)
                    {
                        tutorialSeen = GameFSM.gameData.IsTutorialCompleted(requirement.preRequirementText);
                    }
                    else
                    {
                        tutorialSeen = true; //If we are in RND, mark as completed all tutorials
                    }
                    
                    if (tutorialSeen == false)
                    {
                        // A failed tutorial requirement returns false with a null error, so
                        // callers cannot rely on a message for every lock.
                        _error = null; // no need for errors here because event won't be visible
                        evaluation = false;
                    }
                }

                // Stops at the first unmet requirement, so _error only describes that one, and
                // array order decides which reason the player sees.
                if (evaluation == false)
                {
                    break;
                }
            }
        } 
        return evaluation;
    }
    
    public bool ConfigureDates()
    {
        // A field that fails to parse keeps its earlier value, so a bad string never overwrites a
        // date already set.
        DateTime previewDate, startDate = DateTime.MinValue, endDate = DateTime.MinValue;
        var wasPreviewTimeParsed = DateTime.TryParse(previewDateString, out previewDate);
        var wasStartTimeParsed = DateTime.TryParse(startDateString, out startDate);
        var wasEndTimeParsed = DateTime.TryParse(endDateString, out endDate);
        
        if (wasPreviewTimeParsed)
        {
            this.PreviewDateTime = previewDate;
            this.previewDate = previewDate.ToUnixTime();
        }
        
        if (wasStartTimeParsed)
        {
            this.StartDateTime = startDate;
        }
        
        if (wasEndTimeParsed)
        {
            this.EndDateTime = endDate;
            // ExpireDateTime is always EndDateTime plus 15 days, so HasExpired turns true 15 days
            // after HasFinished; expiredDate stores the same instant as epoch time.
            this.ExpireDateTime = endDate.AddDays(15); // grace period to precess rewards etc
            this.expiredDate = endDate.AddDays(15).ToUnixTime();
        }

        // Returns true only when all three strings parsed; any partial result has still been
        // applied by this point.
        return wasPreviewTimeParsed && wasStartTimeParsed && wasEndTimeParsed;
    }

    public long ToEpoch(DateTime dateTime)
    {
        // Measures milliseconds since 1970-01-01 with an unspecified Kind, so dateTime is taken as
        // is without any time zone conversion.
        return (long)(dateTime - new DateTime(1970, 1, 1)).TotalMilliseconds;
    }

    public override string ToString()
    {
        return $"[SerializableSinglePlayerEvent: PreviewDateTime={PreviewDateTime}, StartDateTime={StartDateTime}, EndDateTime={EndDateTime}, ExpireDateTime={ExpireDateTime}] Title: {titleKey} Id: {id}";
    }
}
