/*
 * Holds a player's locally stored state for one multiplayer event and moves it to and from JSON.
 * Both factory methods build a record with a MinValue upload date and season index -1, so
 * IsOutdated reports it stale until RefreshDate and RefreshSeasonIndex record an upload. Win and
 * loss counts live in fields, while the password, two score pairs and a cached GPS position live
 * in the untyped extraData table under fixed string keys. After a JSON round trip, numbers in that
 * table may come back as another boxed type, so the numeric readers convert them rather than cast.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Globalization;
using UnityEngine;
using Newtonsoft.Json;
using System.Text;

public class MultiplayerEventData
{
    public string eventId;
    public DateTime uploadedDate;
    public int seasonIndex;

    /// <summary>
    /// NewFromMatchSnapshot fills this with one entry per fighter of the snapshot's first round, in
    /// that round's order.
    /// </summary>
    public List<FighterEventConfig> fightersConfig = new List<FighterEventConfig>();
    public int winCount;
    public int lostCounts;
    public Hashtable extraData = new Hashtable();

    private static readonly string PASSWORD_KEY = "password";
    private static readonly string SCORE1_ACCUMULATED_KEY = "SCORE1";
    private static readonly string SCORE2_ACCUMULATED_KEY = "SCORE2";
    private static readonly string SCORE1_LAST_KEY = "SCORE1_LAST";
    private static readonly string SCORE2_LAST_KEY = "SCORE2_LAST";
    private static readonly string CACHED_GPS_KEY = "CACHED_GPS";
    private static readonly string CACHED_GPS_DATE_KEY = "CACHED_GPS_DATE";

    public class FighterEventConfig
    {
        public string fighterId;
        public Vector3 fighterPosition;
        public float fighterYRotation;
    }

    /// <summary>
    /// Type names are embedded for every object and the output is indented. Deserialize reads with
    /// TypeNameHandling.None instead.
    /// </summary>
    public static string Serialize(MultiplayerEventData _object)
    {
        var settings = new Newtonsoft.Json.JsonSerializerSettings();
        settings.TypeNameHandling = Newtonsoft.Json.TypeNameHandling.All;
        settings.Converters.Add(new Vector4Converter());
        settings.Converters.Add(new QuaternionConverter());

        return JsonConvert.SerializeObject(_object, Newtonsoft.Json.Formatting.Indented, settings);
    }

    /// <summary>
    /// The bytes are decoded as UTF-8 before parsing. Untyped members such as extraData values get
    /// Json.NET's default types, so whole numbers come back as long, which is why the score readers
    /// convert.
    /// </summary>
    public static MultiplayerEventData Deserialize(byte[] _object)
    {
        var e = new UTF8Encoding();

        var settings = new Newtonsoft.Json.JsonSerializerSettings();
        settings.TypeNameHandling = Newtonsoft.Json.TypeNameHandling.None;
        settings.Converters.Add(new Vector4Converter());
        settings.Converters.Add(new QuaternionConverter());

        return JsonConvert.DeserializeObject<MultiplayerEventData>(e.GetString(_object), settings);
    }

    /// <summary>
    /// Entries go into a new table, so later adds or removes on either record don't affect the
    /// other. eventId, the upload date, the season index and fightersConfig keep their current
    /// values.
    /// </summary>
    public void CopyExtraDataAndStatsFrom(MultiplayerEventData _other)
    {
        extraData = new Hashtable(_other.extraData.Count);
        foreach (var key in _other.extraData.Keys)
        {
            extraData.Add(key, _other.extraData[key]);
        }

        winCount = _other.winCount;
        lostCounts = _other.lostCounts;
    }

    /// <summary>
    /// Returns default(T) for a missing key; a value boxed as another type, such as a long after
    /// loading, is converted to T.
    /// </summary>
    public T GetExtraData<T>(string _key) where T : struct
    {
        if (!extraData.ContainsKey(_key))
        {
            return default(T);
        }

        var value = extraData[_key];
        if (value is T)
        {
            return (T)value;
        }

        // For example, a stored long 7 read as int yields 7. A null value or one that isn't
        // convertible makes ChangeType throw.
        return (T)System.Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
    }

    public static MultiplayerEventData NewFromMatchSnapshot(MatchSnapshot _matchSnapshot)
    {
        var fighterBase = _matchSnapshot.LoadBaseMatch<BaseMatch>();

        // Null means the snapshot's base match could not be loaded, and callers must check for it.
        if (fighterBase == null) return null;

        var multiplayerEventData = new MultiplayerEventData();
        multiplayerEventData.eventId = fighterBase.GetName();
        multiplayerEventData.uploadedDate = DateTime.MinValue;
        multiplayerEventData.seasonIndex = -1;

        // Only round 0 is read. Positions and rotations are indexed by the same i, so they must
        // hold at least as many entries as fightersIds.
        for (int i = 0; i < _matchSnapshot.playerInfo.rounds[0].fightersIds.Count; ++i)
        {
            var fighterId = _matchSnapshot.playerInfo.rounds[0].fightersIds[i];
            var position = _matchSnapshot.playerInfo.rounds[0].positions[i];
            var rotation = _matchSnapshot.playerInfo.rounds[0].rotations[i];
            // With an identity rotation, the product is AngleAxis(90, down), whose eulerAngles.y
            // is 270, and (270 - 360) * -1 gives 90. Since eulerAngles.y lies in [0, 360), the
            // stored yaw lies in (0, 360].
            var config = new FighterEventConfig()
            {
                fighterId = fighterId,
                fighterPosition = position,
                fighterYRotation = ((rotation * Quaternion.AngleAxis(90, Vector3.down)).eulerAngles.y - 360) * (-1)
            };
            multiplayerEventData.fightersConfig.Add(config);
        }

        return multiplayerEventData;
    }

    /// <summary>
    /// Only the event name is taken. Everything else starts in the same empty, outdated form as
    /// NewFromMatchSnapshot.
    /// </summary>
    public static MultiplayerEventData NewFromMultiplayerEvent(MultiplayerEvent _multiplayerEvent)
    {
        var multiplayerEventData = new MultiplayerEventData();
        multiplayerEventData.eventId = _multiplayerEvent.GetName();
        multiplayerEventData.uploadedDate = DateTime.MinValue;
        multiplayerEventData.seasonIndex = -1;
        return multiplayerEventData;
    }

    public bool IsOutdated(UserInfo _userInfo, MultiplayerEvent _event)
    {
        // Uses the device's UTC clock. The overload taking _serverTime lets the caller pass the
        // server clock instead.
        return IsOutdated(uploadedDate, DateTime.UtcNow, _userInfo, _event);
    }

    public bool IsOutdated(UserInfo _userInfo, MultiplayerEvent _event, DateTime _serverTime)
    {
        return IsOutdated(uploadedDate, _serverTime, _userInfo, _event);
    }

    /// <summary>
    /// A MinValue upload date means never uploaded and is stale without consulting the event.
    /// Otherwise the record is stale only when the event's current season index differs from the
    /// stored one, for example stored 2 while the event is in season 3. The upload date's age is
    /// never compared; the time only selects the season.
    /// </summary>
    public bool IsOutdated(DateTime _uploadDate, DateTime _serverTime, UserInfo _userInfo, MultiplayerEvent _event)
    {
        bool result;

        if (_uploadDate == DateTime.MinValue)
        {
            result = true;
        }
        else
        {
            result = false;

            int currentSeasonIndex = _event.GetCurrentSeasonConfigIndex(_userInfo, _serverTime);
            if (currentSeasonIndex != seasonIndex)
            {
                result = true;
            }
        }

        return result;
    }

    public void RefreshDate(DateTime _newDate)
    {
        uploadedDate = _newDate;
    }

    /// <summary>
    /// Clearing both the date and the season makes IsOutdated return true through the MinValue
    /// branch.
    /// </summary>
    public void ForceOutdate()
    {
        RefreshDate(DateTime.MinValue);
        seasonIndex = -1;
    }

    public void RefreshSeasonIndex(int _newIndex)
    {
        seasonIndex = _newIndex;
    }

    public int GetWinCount()
    {
        return winCount;
    }

    public void IncreaseWins()
    {
        winCount++;
    }

    public int GetLostCount()
    {
        return lostCounts;
    }

    public void IncreaseLosses()
    {
        lostCounts++;
    }

    public int GetTotalCombats()
    {
        return GetWinCount() + GetLostCount();
    }

    /// <summary>
    /// Returns 0 when either count is zero. Otherwise it returns wins divided by losses, so 6 wins
    /// and 4 losses give 1.5.
    /// </summary>
    public float GetWinLoseRatio()
    {
        float result = 0;
        int wins = GetWinCount();
        int losses = GetLostCount();

        if (wins != 0 && losses != 0)
        {
            result = (float)wins / losses;
        }

        return result;
    }

    /// <summary>
    /// Stores the password under PASSWORD_KEY, replacing any earlier value.
    /// </summary>
    public void SavePassword(string _password)
    {
        if (extraData.ContainsKey(PASSWORD_KEY))
        {
            extraData[PASSWORD_KEY] = _password;
        }
        else
        {
            extraData.Add(PASSWORD_KEY, string.Empty);
            extraData[PASSWORD_KEY] = _password;
        }
    }

    /// <summary>
    /// Returns null when no password has been saved.
    /// </summary>
    public string GetSavedPassword()
    {
        string result = null;

        if (extraData.ContainsKey(PASSWORD_KEY))
        {
            result = (string)extraData[PASSWORD_KEY];
        }

        return result;
    }

    public void RegisterScore1(int _newScore)
    {
        RegisterScore(SCORE1_ACCUMULATED_KEY, SCORE1_LAST_KEY, _newScore);
    }

    public void RegisterScore2(int _newScore)
    {
        RegisterScore(SCORE2_ACCUMULATED_KEY, SCORE2_LAST_KEY, _newScore);
    }

    /// <summary>
    /// With _accumulated true this reads the running total. With false it reads the amount added by
    /// the last RegisterScore1 call.
    /// </summary>
    public int GetScore1(bool _accumulated = true)
    {
        string key = _accumulated ? SCORE1_ACCUMULATED_KEY : SCORE1_LAST_KEY;
        return GetScore(key, _accumulated);
    }

    public int GetScore2(bool _accumulated = true)
    {
        string key = _accumulated ? SCORE2_ACCUMULATED_KEY : SCORE2_LAST_KEY;
        return GetScore(key, _accumulated);
    }

    /// <summary>
    /// Convert.ToInt32 accepts both the boxed int written by RegisterScore and the long produced by
    /// JSON loading. A missing key gives 0.
    /// </summary>
    private int GetScore(string _scoreKey, bool _accumulated)
    {
        int result = 0;

        if (extraData.ContainsKey(_scoreKey))
        {
            result = System.Convert.ToInt32(extraData[_scoreKey]);
        }

        return result;
    }

    /// <summary>
    /// For example, an accumulated 10 plus a registered 5 leaves accumulated at 15 and last at 5.
    /// On a new record, both keys start at 0 before the addition.
    /// </summary>
    private void RegisterScore(string _scoreAccumulatedKey, string _scoreLastKey, int _quantityToAdd)
    {
        if (!extraData.ContainsKey(_scoreAccumulatedKey))
        {
            extraData.Add(_scoreAccumulatedKey, 0);
        }

        if (!extraData.ContainsKey(_scoreLastKey))
        {
            extraData.Add(_scoreLastKey, 0);
        }

        int newScore = System.Convert.ToInt32(extraData[_scoreAccumulatedKey]) + _quantityToAdd;
        extraData[_scoreAccumulatedKey] = newScore;
        extraData[_scoreLastKey] = _quantityToAdd;
    }

    /// <summary>
    /// The position is stored as invariant-culture "x,y" text, so (1.5, -2.25) becomes "1.5,-2.25"
    /// and parses the same under any locale. The date is stored through DateTime.ToString.
    /// </summary>
    public void CacheGpsCoordinates(Vector2 _gpsCoordinates, DateTime _serverTime)
    {
        if (!extraData.ContainsKey(CACHED_GPS_KEY))
        {
            extraData.Add(CACHED_GPS_KEY, string.Empty);
        }

        if (!extraData.ContainsKey(CACHED_GPS_DATE_KEY))
        {
            extraData.Add(CACHED_GPS_DATE_KEY, string.Empty);
        }

        var key = string.Format(CultureInfo.InvariantCulture, "{0},{1}", _gpsCoordinates.x, _gpsCoordinates.y);
        extraData[CACHED_GPS_KEY] = key;
        extraData[CACHED_GPS_DATE_KEY] = _serverTime.ToString();
    }

    /// <summary>
    /// Returns true only when both keys exist and the date text parses. If the position exists but
    /// the date is missing or unparsable, the coordinates are still filled, the date is MinValue
    /// and the method returns false.
    /// </summary>
    public bool GetCachedGpsCoordinates(out Vector2 _coordinates, out DateTime _cachedDate)
    {
        var result = false;
        _coordinates = Vector2.zero;
        _cachedDate = DateTime.MinValue;

        if (extraData.ContainsKey(CACHED_GPS_KEY))
        {
            var value = System.Convert.ToString(extraData[CACHED_GPS_KEY]);
            _coordinates = GetGpsCoordinatesFromString(value);

            result = true;
        }

        if (extraData.ContainsKey(CACHED_GPS_DATE_KEY))
        {
            var dateStr = System.Convert.ToString(extraData[CACHED_GPS_DATE_KEY]);
            DateTime parsedResult;
            var success = DateTime.TryParse(dateStr, out parsedResult);
            if (success)
            {
                _cachedDate = parsedResult;
            }
            else
            {
                _cachedDate = DateTime.MinValue;
                result = false;
            }
        }
        else
        {
            _cachedDate = DateTime.MinValue;
            result = false;
        }

        return result;
    }

    /// <summary>
    /// Reads the first two comma-separated parts with the invariant culture. A missing second part
    /// gives y = 0, extra parts are ignored, and a part that isn't a number makes float.Parse throw
    /// FormatException.
    /// </summary>
    public Vector2 GetGpsCoordinatesFromString(string _coordinates)
    {
        string[] values = _coordinates.Split(',');
        float xCoord;
        float yCoord = 0;

        if (values.Length > 0)
        {
            xCoord = float.Parse(values[0], CultureInfo.InvariantCulture);
        }
        else
        {
            xCoord = 0;
        }

        if (values.Length > 1)
        {
            yCoord = float.Parse(values[1], CultureInfo.InvariantCulture);
        }

        return new Vector2(xCoord, yCoord);
    }
}
