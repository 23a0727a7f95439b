/*
 * Holds a player's profile as one serializable record: identity, country and device name, progress
 * counters, save and upload timestamps, status flags and per-event sync dates. Each progress
 * counter exists twice, as a CryptedData<int> field and as a ScrambledInt V2 field. The getters
 * read the V2 copy when GameFSM.useScrambledData is set and the CryptedData copy otherwise, so
 * code that must change a counter in both modes calls the OLD and the plain Override method
 * together, as the season check does. Initialize copies another instance field by field through
 * reflection, and OnLoad fills any null V2 field from its CryptedData twin. getUpdateMEText
 * flattens the profile into one JSON object.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

[Serializable]
public class UserInfo
{
    /// <summary>
    /// Assigned only in the static constructor near the end of the class; RefreshDeviceName
    /// compares the reported device name against it to spot a device that gives no usable name.
    /// </summary>
    private static readonly string UNKNOWN_DEVICE_KEYWROD;

    /// <summary>
    /// Name that ResetForOnline writes into customUsername.
    /// </summary>
    private static readonly string DEFAULT_USER_NAME;

    /// <summary>
    /// Stored as deviceName in place of the real one while GFFOnlineManager.PerformingMaintenance
    /// is true.
    /// </summary>
    private static readonly string DEVICE_NAME_WHEN_MAINTENANCE;

    /// <summary>
    /// Starts as an encrypted empty string; SetUserId ignores null and empty input, so it stays
    /// empty until a real id is given.
    /// </summary>
    public ElmeNex.Core.Utils.CryptedData<string> userID = new ElmeNex.Core.Utils.CryptedData<string>(string.Empty);

    /// <summary>
    /// Backing store read by Username and GetUserName and written by SetUserName and
    /// ResetForOnline.
    /// </summary>
    public string customUsername;

    public bool useFB = false;

    /// <summary>
    /// Legacy counter copies, read by the getters only when GameFSM.useScrambledData is false; each
    /// has a ScrambledInt twin with the V2 suffix below.
    /// </summary>
    public ElmeNex.Core.Utils.CryptedData<int> playerPower;

    public ElmeNex.Core.Utils.CryptedData<int> xp;

    public ElmeNex.Core.Utils.CryptedData<int> lvl;

    public ElmeNex.Core.Utils.CryptedData<int> fame;

    public ElmeNex.Core.Utils.CryptedData<int> prestige;

    public string cityURL;

    /// <summary>
    /// GetDivision and SetDivision use only this field, not divisionV2, whatever
    /// GameFSM.useScrambledData says.
    /// </summary>
    public ElmeNex.Core.Utils.CryptedData<int> division;

    public string country = null;

    public string deviceName = null;

    public string nationality = null;

    /// <summary>
    /// Stays at DateTime.MinValue until set; GetHasEverBeenUploaded counts any value more than ten
    /// days past MinValue as proof of an upload.
    /// </summary>
    public DateTime lastTimeWriteOnlineUtc;

    public DateTime lastTimeWriteLocalUtc;

    /// <summary>
    /// Set to true by the matching timestamp setters; the getters also accept a real timestamp in
    /// place of these flags, which covers records that carry a date but not the flag.
    /// </summary>
    public bool hasEverBeenUploaded = false;

    public bool hasEverBeenSaved = false;

    public bool forceMaintenanceUpdate;

    public bool maintenance = false;

    public bool banned = false;

    /// <summary>
    /// Zero until UpdateGameVersion copies GameFSM.Instance.compatibilityVersion into it.
    /// </summary>
    public int compatibilityVersion = 0;

    public string gameDataUploadId = "Unknown";

    public string gameVersion = null;

    /// <summary>Name of the user's save on the backend.</summary>
    public static readonly string NAME = "UserInfo";

    /// <summary>Backend keys of the cloud saves uploaded from this user, by upload id.</summary>
    public Dictionary<string, string> RebornCloudGameSaveFileId = new Dictionary<string, string>();

    public string lastUploadId;

    public int lastSaveGameId;

    public bool doLogIn;

    public bool autoLoginGameCenter;

    /// <summary>False when the user info read from the backend could not be used.</summary>
    [NonSerialized] public bool isValid = true;

    /// <summary>
    /// -1 means no season has been recorded yet; CheckSeasonChangeOperations skips the
    /// fame-to-prestige move on that first assignment.
    /// </summary>
    public int seasonIndex = -1;

    public int multiplayerAttackSeasonIndex = -1;

    public string gladiatorNames;

    /// <summary>
    /// Keyed by event id. Several accessors recreate it when null, since deserialized data or
    /// Initialize can leave it null.
    /// </summary>
    public IDictionary<string, MultiplayerEvent> multiplayerEvents = new Dictionary<string, MultiplayerEvent>();

    /// <summary>
    /// Scrambled counterparts of the CryptedData counters, read when GameFSM.useScrambledData is
    /// true; OnLoad seeds any that come back null.
    /// </summary>
    public ScrambledInt fameV2 = new ScrambledInt(0);

    public ScrambledInt prestigeV2 = new ScrambledInt(0);

    public ScrambledInt xpV2 = new ScrambledInt(0);

    public ScrambledInt levelV2 = new ScrambledInt(0);

    public ScrambledInt playerPowerV2 = new ScrambledInt(0);

    public ScrambledInt divisionV2 = new ScrambledInt(0);

    public string Username
    {
        
        [MethodImpl(MethodImplOptions.NoInlining)]
get
        {
            return customUsername;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
private set
        {
        }
    }

    /// <summary>
    /// Takes over every public field of _userInfo whose name matches and whose type fits, using
    /// CopyPropertyValues. Reference-type fields such as the dictionaries are assigned, not cloned,
    /// so afterwards they are shared with _userInfo.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Initialize(UserInfo _userInfo)
    {
        CopyPropertyValues(_userInfo, this);
        // The source may carry a null dictionary; an empty one is put back so the event methods
        // start from a usable map.
        if (multiplayerEvents == null)
        {
            multiplayerEvents = new Dictionary<string, MultiplayerEvent>();
        }
    }

    /// <summary>
    /// Zeroes both copies of every counter, division included, and restores the default name;
    /// identity, timestamps, flags and events are left as they are.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void ResetForOnline()
    {
        playerPower = new ElmeNex.Core.Utils.CryptedData<int>(0);
        xp = new ElmeNex.Core.Utils.CryptedData<int>(0);
        lvl = new ElmeNex.Core.Utils.CryptedData<int>(0);
        fame = new ElmeNex.Core.Utils.CryptedData<int>(0);
        prestige = new ElmeNex.Core.Utils.CryptedData<int>(0);
        division = new ElmeNex.Core.Utils.CryptedData<int>(0);
        playerPowerV2 = new ScrambledInt(0);
        xpV2 = new ScrambledInt(0);
        levelV2 = new ScrambledInt(0);
        fameV2 = new ScrambledInt(0);
        prestigeV2 = new ScrambledInt(0);
        divisionV2 = new ScrambledInt(0);
        customUsername = DEFAULT_USER_NAME;
    }

    /// <summary>
    /// Adds to both copies so GetXp stays current in either mode.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void AddXp(int value, bool _levelUp)
    {
        xp.StoredValue = xp.StoredValue + value;
        xpV2.Add(value);
    }

    /// <summary>
    /// Both copies end up floored at zero: OverrideFameOLD clamps the legacy one and the check
    /// below clamps the V2 one. Example: fame 30 and value -50 give 0 in both, not -20. The result
    /// comes from GetFame, so it is taken from whichever copy the flag selects.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public int AddFame(int value)
    {
        OverrideFameOLD(fame.StoredValue + value);
        fameV2.Add(value);
        if (fameV2 < 0)
        {
            fameV2.Assign(0);
        }
        return GetFame();
    }

    /// <summary>
    /// GameFSM.useScrambledData wins over _unSafeValue: with scrambled data on, the V2 value is
    /// returned whatever the argument. Otherwise _unSafeValue picks CachedValue over StoredValue.
    /// The level, power, fame and prestige getters below follow the same order.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public int GetXp(bool _unSafeValue = false)
    {
        if (GameFSM.useScrambledData)
        {
            return xpV2.GetUnsafeValue();
        }
        if (_unSafeValue)
        {
            return xp.CachedValue;
        }
        return xp.StoredValue;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public int GetLevel(bool _unSafeValue = false)
    {
        if (GameFSM.useScrambledData)
        {
            return levelV2.GetUnsafeValue();
        }
        if (_unSafeValue)
        {
            return lvl.CachedValue;
        }
        return lvl.StoredValue;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public int GetPlayerPower(bool _unSafeValue = false)
    {
        if (GameFSM.useScrambledData)
        {
            return playerPowerV2.GetUnsafeValue();
        }
        if (_unSafeValue)
        {
            return playerPower.CachedValue;
        }
        return playerPower.StoredValue;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public int GetFame(bool _unSafeValue = false)
    {
        if (GameFSM.useScrambledData)
        {
            return fameV2.GetUnsafeValue();
        }
        if (_unSafeValue)
        {
            return fame.CachedValue;
        }
        return fame.StoredValue;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public int GetPrestige(bool _unSafeValue = false)
    {
        if (GameFSM.useScrambledData)
        {
            return prestigeV2.GetUnsafeValue();
        }
        if (_unSafeValue)
        {
            return prestige.CachedValue;
        }
        return prestige.StoredValue;
    }

    /// <summary>
    /// Writes only the legacy copy, floored at zero; pair it with OverrideFame to change the value
    /// in both modes.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void OverrideFameOLD(int value)
    {
        fame.StoredValue = Mathf.Clamp(value, 0, int.MaxValue);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void OverridePrestigeOLD(int value)
    {
        prestige.StoredValue = Mathf.Clamp(value, 0, int.MaxValue);
    }

    /// <summary>
    /// Unlike the fame and prestige versions, the xp, level and power legacy setters store the
    /// value unclamped, so negative values are kept.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void OverrideXpOLD(int value)
    {
        xp.StoredValue = value;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void OverrideLevelOLD(int value)
    {
        lvl.StoredValue = value;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void OverridePlayerPowerOLD(int value)
    {
        playerPower.StoredValue = value;
    }

    /// <summary>
    /// Creates the V2 holder if it is absent, then stores the value floored at zero, so -5 is
    /// stored as 0. The other V2 Override methods below do the same for their counters.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void OverrideFame(int value)
    {
        if (fameV2 == null)
        {
            fameV2 = new ScrambledInt(0);
        }
        fameV2.Assign(Mathf.Clamp(value, 0, int.MaxValue));
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void OverridePrestige(int value)
    {
        if (prestigeV2 == null)
        {
            prestigeV2 = new ScrambledInt(0);
        }
        prestigeV2.Assign(Mathf.Clamp(value, 0, int.MaxValue));
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void OverrideXp(int value)
    {
        if (xpV2 == null)
        {
            xpV2 = new ScrambledInt(0);
        }
        xpV2.Assign(Mathf.Clamp(value, 0, int.MaxValue));
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void OverrideLevel(int value)
    {
        if (levelV2 == null)
        {
            levelV2 = new ScrambledInt(0);
        }
        levelV2.Assign(Mathf.Clamp(value, 0, int.MaxValue));
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void OverridePlayerPower(int value)
    {
        if (playerPowerV2 == null)
        {
            playerPowerV2 = new ScrambledInt(0);
        }
        playerPowerV2.Assign(Mathf.Clamp(value, 0, int.MaxValue));
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void SetCountry(string _country)
    {
        country = _country;
    }

    /// <summary>
    /// During maintenance the fixed maintenance name is stored and the device is not queried.
    /// Otherwise Unity's device name is used, falling back to the device model when the name equals
    /// UNKNOWN_DEVICE_KEYWROD.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void RefreshDeviceName()
    {
        if (GFFOnlineManager.PerformingMaintenance)
        {
            deviceName = DEVICE_NAME_WHEN_MAINTENANCE;
            return;
        }
        deviceName = UnityEngine.SystemInfo.deviceName;
        if (deviceName == UNKNOWN_DEVICE_KEYWROD)
        {
            deviceName = UnityEngine.SystemInfo.deviceModel;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void SetDeviceName(string _deviceName)
    {
        deviceName = _deviceName;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public string GetDeviceName()
    {
        return deviceName;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void SetUserName(string _newName)
    {
        customUsername = _newName;
    }

    /// <summary>
    /// Null or empty ids are ignored, so this never clears an id that is already set.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void SetUserId(string _userId)
    {
        if (string.IsNullOrEmpty(_userId))
        {
            return;
        }
        userID.StoredValue = _userId;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public int GetCompatibilityVersion()
    {
        return compatibilityVersion;
    }

    /// <summary>
    /// Copies the running build's compatibility version and game version onto the record;
    /// GameFSM.Instance must exist when this is called.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateGameVersion()
    {
        if (compatibilityVersion != GameFSM.Instance.compatibilityVersion)
        {
            SetCompatibilityVersion(GameFSM.Instance.compatibilityVersion);
        }
        gameVersion = GameFSM.Instance.gameVersion;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void SetCompatibilityVersion(int _compatibilityVersion)
    {
        compatibilityVersion = _compatibilityVersion;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool IsUnderMaintenance()
    {
        return maintenance;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool IsBanned()
    {
        return banned;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public DateTime GetLastTimeWriteOnlineUtc()
    {
        return lastTimeWriteOnlineUtc;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public DateTime GetLastTimeWriteLocalUtc()
    {
        return lastTimeWriteLocalUtc;
    }

    /// <summary>
    /// Without the flag, a timestamp more than ten days past DateTime.MinValue still counts as an
    /// upload, so a default date reads as never uploaded. GetHasEverBeenSaved applies the same rule
    /// to the local timestamp.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool GetHasEverBeenUploaded()
    {
        if (hasEverBeenUploaded)
        {
            return true;
        }
        return lastTimeWriteOnlineUtc > DateTime.MinValue.AddDays(10.0);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool GetHasEverBeenSaved()
    {
        if (hasEverBeenSaved)
        {
            return true;
        }
        return lastTimeWriteLocalUtc > DateTime.MinValue.AddDays(10.0);
    }

    /// <summary>
    /// Setting the time also sets the flag, so later checks no longer depend on the date.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void SetLastTimeWriteOnlineUtc(DateTime _lastTimeWriteOnlineUtc)
    {
        lastTimeWriteOnlineUtc = _lastTimeWriteOnlineUtc;
        hasEverBeenUploaded = true;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void SetLastTimeWriteLocalUtc(DateTime _lastTimeWriteLocalUtc)
    {
        lastTimeWriteLocalUtc = _lastTimeWriteLocalUtc;
        hasEverBeenSaved = true;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void OnSave()
    {
    }

    /// <summary>
    /// Any V2 counter that is null is seeded from its legacy CryptedData value, so a record without
    /// the V2 fields keeps its numbers. V2 fields that are present are left alone even if they
    /// differ from the legacy values.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void OnLoad()
    {
        if (fameV2 == null)
        {
            fameV2 = new ScrambledInt(fame.StoredValue);
        }
        if (prestigeV2 == null)
        {
            prestigeV2 = new ScrambledInt(prestige.StoredValue);
        }
        if (xpV2 == null)
        {
            xpV2 = new ScrambledInt(xp.StoredValue);
        }
        if (levelV2 == null)
        {
            levelV2 = new ScrambledInt(lvl.StoredValue);
        }
        if (playerPowerV2 == null)
        {
            playerPowerV2 = new ScrambledInt(playerPower.StoredValue);
        }
        if (divisionV2 == null)
        {
            divisionV2 = new ScrambledInt(division.StoredValue);
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public IDictionary<string, MultiplayerEvent> GetMultiplayerEvents()
    {
        if (multiplayerEvents == null)
        {
            multiplayerEvents = new Dictionary<string, MultiplayerEvent>();
        }
        return multiplayerEvents;
    }

    /// <summary>
    /// Adds an entry only the first time an event id is seen, with lastSyncDate at
    /// DateTime.MinValue. An entry that already exists keeps its sync date, and a null event is
    /// ignored.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void CreateMultiplayerEventIfNeeded(MultiplayerEventData _event)
    {
        if (_event == null)
        {
            return;
        }
        if (multiplayerEvents == null)
        {
            multiplayerEvents = new Dictionary<string, MultiplayerEvent>();
        }
        if (multiplayerEvents.ContainsKey(_event.eventId))
        {
            return;
        }
        MultiplayerEvent multiplayerEvent = new MultiplayerEvent();
        multiplayerEvent.eventId = _event.eventId;
        multiplayerEvent.lastSyncDate = DateTime.MinValue;
        multiplayerEvents.Add(_event.eventId, multiplayerEvent);
    }

    /// <summary>
    /// Unknown ids are ignored rather than added, so CreateMultiplayerEventIfNeeded must run first
    /// for the date to be kept.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateMultiplayerEventSyncData(string _eventId, DateTime _syncDate)
    {
        if (multiplayerEvents == null)
        {
            return;
        }
        if (multiplayerEvents.ContainsKey(_eventId))
        {
            multiplayerEvents[_eventId].lastSyncDate = _syncDate;
        }
    }

    /// <summary>
    /// A null dictionary counts as taking part in no event.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool IsTakingPartInEvent(string _eventId)
    {
        if (multiplayerEvents != null)
        {
            return multiplayerEvents.ContainsKey(_eventId);
        }
        return false;
    }

    /// <summary>The user takes part in an event once the event is entered in their info.</summary>
    public bool IsUserEligibleEvent(MultiplayerEventData _eventData)
    {
        return IsTakingPartInEvent(_eventData.eventId);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void SetDivision(int _newDivision)
    {
        division.StoredValue = _newDivision;
    }

    /// <summary>
    /// _unSafeValue picks CachedValue over StoredValue; there is no scrambled branch here.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public int GetDivision(bool _unSafeValue = false)
    {
        if (_unSafeValue)
        {
            return division.CachedValue;
        }
        return division.StoredValue;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public string GetCountry()
    {
        return country;
    }

    /// <summary>
    /// _unSafeValue picks CachedValue over StoredValue, as in the counter getters.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public string GetUserId(bool _unSafeValue = false)
    {
        if (_unSafeValue)
        {
            return userID.CachedValue;
        }
        return userID.StoredValue;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public string GetUserName()
    {
        return customUsername;
    }

    /// <summary>
    /// The player's record as the "updateMe" event sends it: the same keys the login response
    /// reads back, each multiplayer event as its own JSON.
    /// </summary>
    public string getUpdateMEText()
    {
        // GetMultiplayerEvents creates the dictionary if it is null. Each value is a serialized
        // string, so the outer JSON holds strings that a reader must parse a second time.
        Dictionary<string, string> events = new Dictionary<string, string>();
        foreach (KeyValuePair<string, MultiplayerEvent> pair in GetMultiplayerEvents())
            events[pair.Key] = MultiplayerEvent.ToJSON(pair.Value);

        // Counter values come from the getters, so GameFSM.useScrambledData decides which copy is
        // sent, while division always comes from the legacy field.
        Dictionary<string, object> player = new Dictionary<string, object>
        {
            { "playerPower", GetPlayerPower() },
            { "XP", GetXp() },
            { "level", GetLevel() },
            { "fame", GetFame() },
            { "prestige", GetPrestige() },
            { "nationality", nationality },
            { "deviceName", GetDeviceName() },
            { "customUserName", GetUserName() },
            { "division", GetDivision() },
            { "country", GetCountry() },
            { "gameDataUploadId", gameDataUploadId },
            { "seasonIndex", seasonIndex },
            { "multiplayerAttackSeasonIndex", multiplayerAttackSeasonIndex },
            { "multiplayerEvents", events }
        };
        return Newtonsoft.Json.JsonConvert.SerializeObject(player);
    }

    /// <summary>
    /// For each source field, finds the first destination field with the same name whose type can
    /// hold the source field's type and copies the value; source fields with no match are skipped.
    /// GetFields with no binding flags lists public fields only, so private fields are not copied.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void CopyPropertyValues(object source, object destination)
    {
        FieldInfo[] destinationFields = destination.GetType().GetFields();
        FieldInfo[] sourceFields = source.GetType().GetFields();
        foreach (FieldInfo sourceField in sourceFields)
        {
            foreach (FieldInfo destinationField in destinationFields)
            {
                if (destinationField.Name == sourceField.Name && destinationField.FieldType.IsAssignableFrom(sourceField.FieldType))
                {
                    destinationField.SetValue(destination, sourceField.GetValue(source));
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Returns false when the server reports no season (-1) or the season already stored; otherwise
    /// it records the server season and returns true. At the top division, and only after an
    /// earlier season has been recorded, fame above GameVars.fameClampLeagueEvent moves into
    /// prestige. Example: clamp 1000, fame 1300 and prestige 50 give fame 1000 and prestige 350.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool CheckSeasonChangeOperations(LeagueEvent _leagueEvent, int _serverSeasonIndex)
    {
        if (_serverSeasonIndex == -1)
        {
            return false;
        }
        if (seasonIndex == _serverSeasonIndex)
        {
            return false;
        }
        int currentDivision = GetDivision();
        if (currentDivision == _leagueEvent.GetMaxDivisions(false) && seasonIndex != -1)
        {
            int fameBeforeReset = GameFSM.Instance.GameVars.fameClampLeagueEvent;
            int fameExcess = GetFame() - fameBeforeReset;
            int newPrestige = GetPrestige() + fameExcess;
            // Acts only when fame is above the clamp; at or below it nothing changes, so fame is
            // never raised up to the clamp.
            if (fameExcess > 0)
            {
                // Both copies are written so the result holds whichever copy
                // GameFSM.useScrambledData makes the getters read.
                OverrideFameOLD(fameBeforeReset);
                OverrideFame(fameBeforeReset);
                OverridePrestigeOLD(newPrestige);
                OverridePrestige(newPrestige);
            }
        }
        seasonIndex = _serverSeasonIndex;
        return true;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    static UserInfo()
    {
        UNKNOWN_DEVICE_KEYWROD = "<unknown>";
        DEFAULT_USER_NAME = "Unnamed";
        DEVICE_NAME_WHEN_MAINTENANCE = "GH Team.";
    }

    /// <summary>
    /// Sync record for one multiplayer event, stored in multiplayerEvents under its eventId and
    /// serialized one event at a time.
    /// </summary>
    public class MultiplayerEvent
    {
        public string eventId;

        public DateTime lastSyncDate;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MultiplayerEvent()
        {
        }

        /// <summary>
        /// Writes indented JSON with .NET type names embedded, and writes dates through the added
        /// converter.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ToJSON(MultiplayerEvent _inputObject)
        {
            Newtonsoft.Json.JsonSerializerSettings settings = new Newtonsoft.Json.JsonSerializerSettings();
            settings.TypeNameHandling = Newtonsoft.Json.TypeNameHandling.All;
            settings.Converters.Add(new Newtonsoft.Json.Converters.GameSparksDateTimeConverter());
            return Newtonsoft.Json.JsonConvert.SerializeObject(_inputObject, Newtonsoft.Json.Formatting.Indented, settings);
        }

        /// <summary>
        /// Reads without type names but with the same date converter. JSON that deserializes to
        /// null, such as the literal null, yields an empty event instead, so callers always get an
        /// object back.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static MultiplayerEvent FromJSON(string jsonString)
        {
            Newtonsoft.Json.JsonSerializerSettings settings = new Newtonsoft.Json.JsonSerializerSettings();
            settings.TypeNameHandling = Newtonsoft.Json.TypeNameHandling.None;
            settings.Converters.Add(new Newtonsoft.Json.Converters.GameSparksDateTimeConverter());
            MultiplayerEvent result = Newtonsoft.Json.JsonConvert.DeserializeObject<MultiplayerEvent>(jsonString, settings);
            if (result == null)
            {
                result = new MultiplayerEvent();
            }
            return result;
        }
    }
}
