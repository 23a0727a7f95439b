/*
 * Wraps server custom events for player data, bans, stored collections, server configuration and
 * admin login. Most public methods follow one pattern: check onlineActivated and GS.Available,
 * send a LogEventRequest, and hand the response plus any value read from its ScriptData to an
 * optional callback. When offline they skip the request and answer with logEventErrorResponse,
 * null or a default value. Parsing helpers turn ScriptData into typed results.
 * ReadUpdateInfoFromGSData also stores its result in GameFSM.userSaveGame.updateInfo, which
 * GetForceUpdate then reports, and ParseBanInfo compares ban times against TimeManager's server
 * time.
 */
using System;
using System.Collections;
using GameSparks.Api.Messages;
using GameSparks.Api.Responses;
using GameSparks.Core;
using UnityEngine;
using UnityEngine.SceneManagement;
using GameSparks.Api.Requests;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;
using UnityEngine.UI;
using Newtonsoft.Json;
using System.Collections.Generic;
using GameSparks.RT;

public partial class GameSparksManager : MonoBehaviour {

    public void GetPlayerCountry(Action<string, LogEventResponse> _onComplete)
    {
        if (onlineActivated && GS.Available)
        {
            new LogEventRequest_GET_COUNTRY()
                .Send((response) =>
                {
                    if (_onComplete != null)
                    {
                        // The country is the string under "result", null when the key is absent,
                        // while the offline path gives an empty string.
                        _onComplete.Invoke(response.ScriptData.GetString("result"), response);
                    }
                });
        }
        else
        {
            if (_onComplete != null)
            {
                _onComplete.Invoke(string.Empty, logEventErrorResponse);
            }
        }
    }

    public void GetServerTime(Action<DateTime?> _onComplete)
    {
        if (onlineActivated && GS.Available)
        {
            new LogEventRequest_GET_SERVER_TIME()
                .Send((response) =>
                {
                    // Reads the int under "response" as seconds since 1970-01-01; a missing value
                    // yields 0 and so the epoch itself. For 86400 the result is 1970-01-02 00:00,
                    // built without a DateTimeKind.
                    int seconds = GetIntResponseFromGSData(response.ScriptData);
                    var serverTime = new DateTime(1970, 1, 1).AddSeconds(seconds);
                    if (_onComplete != null)
                    {
                        _onComplete.Invoke(serverTime);
                    }
                });
        }
        else
        {
            if (_onComplete != null)
            {
                // null, not a default date, tells the caller no server time was obtained.
                _onComplete.Invoke(null);
            }
        }
    }

    public void GetForceUpdate(Action<UpdateInfo, LogEventResponse> _OnComplete)
    {
        var tempInfo = new UpdateInfo();
        tempInfo.isRequired = false;
        tempInfo.minimumVersion = string.Empty;
        tempInfo.playForbidden = false;

        if (onlineActivated && GS.Available)
        {
            new LogEventRequest_GET_FORCE_UPDATE()
                .Send((response) =>
                {
                    // The callback receives the freshly parsed info through
                    // GameFSM.userSaveGame.updateInfo, which ReadUpdateInfoFromGSData writes
                    // before returning.
                    tempInfo = ReadUpdateInfoFromGSData(response.ScriptData);
                    if (_OnComplete != null)
                    {
                        _OnComplete.Invoke(GameFSM.userSaveGame.updateInfo, response);
                    }
                });
        }
        else
        {
            if (_OnComplete != null)
            {
                // Offline, the callback gets whatever updateInfo the save game currently holds.
                _OnComplete.Invoke(GameFSM.userSaveGame.updateInfo, logEventErrorResponse);
            }
        }
    }

    /// <summary>
    /// The int a custom event answers under "response" in its script data (0 when it is missing).
    /// </summary>
    int GetIntResponseFromGSData(GSData data)
    {
        return data != null ? data.GetInt("response") ?? 0 : 0;
    }

    public UpdateInfo ReadUpdateInfoFromGSData(GSData data)
    {
        // These defaults (not required, no minimum version, play allowed) stay in place for any
        // key the server omits.
        UpdateInfo tempInfo = new UpdateInfo();
        tempInfo.isRequired = false;
        tempInfo.minimumVersion = string.Empty;
        tempInfo.playForbidden = false;

        string gameVersion = null;
        string forceUpdate = null;

        // Only the Android keys are read, whatever the running platform.
        gameVersion = data.GetString("AndroidGameVersion");
        if(gameVersion != null)
        {
            tempInfo.minimumVersion = gameVersion;
        }

        forceUpdate = data.GetString("AndroidForcedUpdate");
        if (forceUpdate != null)
        {
            // bool.Parse accepts "True" or "false" in any letter case, matching what
            // SetForceUpdate sends, and throws on any other text.
            tempInfo.isRequired = bool.Parse(forceUpdate);
            if (GameFSM.Instance != null)
            {
                // Play is forbidden only when the update is required and IsVersionGreater(server
                // version, running version) is true; without a GameFSM instance it stays allowed.
                // gameVersion may still be null here if its key was missing.
                tempInfo.playForbidden = GameFSM.Instance.IsVersionGreater(gameVersion, GameFSM.Instance.gameVersion) && tempInfo.isRequired ;
            }
        }

        // GetForceUpdate relies on this side effect: the save game holds the most recently parsed
        // info.
        GameFSM.userSaveGame.updateInfo = tempInfo;
        return tempInfo;
    }

    //RETRIEVE BAN INFO
    public BanInfo ParseBanInfo(GSData _gsData)
    {
        string banReason = string.Empty;
        string banType = string.Empty;

        long timeStampLong = 0;
        DateTime timestamp = new DateTime();
        int minutes = 0;
        DateTime endBanTime = new DateTime();
        bool banned = false;
        TimeSpan remainingTime = new TimeSpan();
        BanInfo info = new BanInfo();

        // Null data gives a fresh BanInfo with banned false, remainingTime zero and banStart the
        // default DateTime.
        if (_gsData == null)
        {
            remainingTime = TimeSpan.Zero;
            info = new BanInfo();
        }
        else
        {
            float? banMinutes = _gsData.GetFloat("banMinutes");
            // Fractional minutes are truncated: 90.7 becomes 90.
            minutes = banMinutes == null ? 0 : (int)((float)banMinutes);

            banReason = _gsData.GetString("banReasonKey") ?? string.Empty;
            banType = _gsData.GetString("banTypeKey") ?? string.Empty;

            var nullableincrementalBanNumber = _gsData.GetLong("dateStart");
            // dateStart is read as milliseconds since the Unix epoch in UTC; a missing value means
            // the epoch itself.
            timeStampLong = nullableincrementalBanNumber == null ? 0 : (long)nullableincrementalBanNumber;

            double unixTimeStamp = Convert.ToDouble(timeStampLong);
            DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            timestamp = dt.AddMilliseconds(unixTimeStamp);

            // Example: a start of 10:00 UTC with 30 minutes gives an end of 10:30.
            endBanTime = timestamp.AddMinutes(minutes);

            info.banMinutes = (int)minutes;

            if (!string.IsNullOrEmpty(banType))
            {
                // Enum.Parse is case-sensitive here and throws on a name that is not a member of
                // the enum, so the stored keys must match the enum names exactly.
                info.banType = (BanType)Enum.Parse(typeof(BanType), banType);
            }
            if (!string.IsNullOrEmpty(banReason))
            {
                info.banReason = (BanReason)Enum.Parse(typeof(BanReason), banReason);
            }

            // Banned without a type or a duration, or until the ban ends
            banned = info.banType == BanType.BAN_TYPE_UNDEFINED || minutes == 0 || endBanTime.ToUniversalTime() > TimeManager.Instance.GetServerTime();

            if (banned)
            {
                // Open-ended bans measure remaining time up to DateTime.MaxValue. Timed bans add
                // one extra minute past the end, so with an end of 10:30 and server time 10:20 the
                // remaining time is 11 minutes.
                if(info.banType == BanType.BAN_TYPE_UNDEFINED || minutes == 0)
                {
                    remainingTime = DateTime.MaxValue - TimeManager.Instance.GetServerTime();
                }
                else
                    remainingTime = endBanTime.AddMinutes(1) - TimeManager.Instance.GetServerTime();
            }
        }

        // These fields are assigned for both paths, so a null input still returns a complete
        // non-null BanInfo.
        info.banned = banned;
        info.banStart = timestamp;
        info.remainingTime = remainingTime;
        return info;
    }

    public void GetUserBan(string _playerId, Action<BanInfo> _OnComplete)
    {
        if (onlineActivated && GS.Available)
        {
            new LogEventRequest_GET_USER_BAN()
                .Set_targetPlayerID(_playerId)
                .Send((response) =>
                {
                    if (_OnComplete != null)
                    {
                        // The callback gets a parsed BanInfo online and null offline, so callers
                        // must handle both.
                        _OnComplete.Invoke(ParseBanInfo(response.ScriptData));
                    }
                });
        }
        else
        {
            if (_OnComplete != null)
            {
                _OnComplete.Invoke(null);
            }
        }
    }

    public void SetUserBan(string _playerId, string _banReasonKey, string _banTypeKey, bool _banned,int _banMinutes, Action<LogEventResponse> _OnComplete)
    {
        if (onlineActivated && GS.Available)
        {
            // banned is sent as 1 or 0; the minutes and both keys pass through unchanged.
            new LogEventRequest_SET_USER_BAN()
                .Set_targetPlayerID(_playerId)
                .Set_banned(_banned ? 1 : 0)
                .Set_minutes(_banMinutes)
                .Set_banReasonKey(_banReasonKey)
                .Set_banTypeKey(_banTypeKey)
                .Send((response) =>
                {
                    if(_OnComplete!= null)
                    {
                        _OnComplete.Invoke(response);
                    }
                });
        }
        else
        {
            if (_OnComplete != null)
            {
                _OnComplete.Invoke(logEventErrorResponse);
            }
        }
    }
    //DATABASE CALLS - Custom options for each game

    public void GetCollection<T>(string _collectionName, Action<LogEventResponse, T[]> _OnComplete) where T : CollectionEntry, new()
    {
        if (onlineActivated && GS.Available)
        {
            new LogEventRequest_GET_COLLECTION()
                .Set_collectionName(_collectionName)                        
                .Send((response) =>
                {
                    if (_OnComplete != null)
                    {
                        // Entries come from the "result" list; an element that fails to parse is
                        // left null in the array. Offline the array is null rather than empty.
                        _OnComplete.Invoke(response, GetCollectionsEntriesFromResponse<T>(response));
                    }
                });
        }
        else
        {
            if (_OnComplete != null)
            {
                _OnComplete.Invoke(logEventErrorResponse, null);
            }
        }        
    }    

    public void GetCollectionEntry<T>(string _collectionName, string _entryId, Action<LogEventResponse, T> _OnComplete) where T : CollectionEntry, new()
    {
        if (onlineActivated && GS.Available)
        {
            // A null or empty entry id short-circuits with logEventErrorResponse and default(T)
            // before any request is sent.
            if (string.IsNullOrEmpty(_entryId))
            {
                if (_OnComplete != null)
                {
                    _OnComplete.Invoke(logEventErrorResponse, default(T));
                }
                return;
            }
            new LogEventRequest_GET_COLLECTION_ENTRY()
                .Set_collectionName(_collectionName)                
                .Set_entryId(_entryId)
                .Send((response) =>
                {
                    if (_OnComplete != null)
                    {
                        // The single entry sits under "result"; a missing or unparseable entry
                        // comes back as default(T) alongside the response.
                        _OnComplete.Invoke(response, GetCollectionsEntryFromResponse<T>(response.ScriptData.GetGSData("result")));
                    }
                });
        }
        else
        {
            if (_OnComplete != null)
            {
                _OnComplete.Invoke(logEventErrorResponse, default(T));
            }
        }
    }    

    public void GetCollectionEntryWithVersion<T>(string _collectionName, string _entryId, int _version, Action<LogEventResponse, T> _OnComplete) where T : CollectionEntry, new()
    {
        if (onlineActivated && GS.Available)
        {
            // Same guard and parsing as GetCollectionEntry; the only difference is the extra
            // version sent with the request.
            if (string.IsNullOrEmpty(_entryId))
            {
                if (_OnComplete != null)
                {
                    _OnComplete.Invoke(logEventErrorResponse, default(T));
                }
                return;
            }
            new LogEventRequest_GET_COLLECTION_ENTRY()
                .Set_collectionName(_collectionName)
                .Set_entryId(_entryId)
                .Set_version(_version)
                .Send((response) =>
                {
                    if (_OnComplete != null)
                    {
                        _OnComplete.Invoke(response, GetCollectionsEntryFromResponse<T>(response.ScriptData.GetGSData("result")));
                    }
                });
        }
        else
        {
            if (_OnComplete != null)
            {
                _OnComplete.Invoke(logEventErrorResponse, default(T));
            }
        }
    }

    public void GetMyCollectionEntry(string collectionName, Action<Dictionary<string,object>, bool> callback)
    {
        if (onlineActivated && GS.Available)
        {
            LogEventRequest_GET_MY_COLLECTION_ENTRY request = new LogEventRequest_GET_MY_COLLECTION_ENTRY();
            request.Set_collectionName(collectionName);
            request.Send((response) => {
                if (callback != null)
                {
                    // The "result" object is converted to a plain dictionary through its JSON
                    // text. The bool is true whenever a reply arrived, even one carrying errors.
                    callback.Invoke(GSJson.From(response.ScriptData.GetGSData("result").JSON) as Dictionary<string, object>, true);
                }
            });
        }
        else
        {
            if (callback != null)
            {
                callback.Invoke(null, false);
            }
        }
    }

    public T[] GetCollectionsEntriesFromResponse<T>(LogEventResponse _response) where T: CollectionEntry, new()
    {
        T[] result = null;
        // The array length matches the "result" list, so positions line up with the server's order
        // even where an entry parses to null.
        List<GSData> results = _response.ScriptData.GetGSDataList("result");
        result = new T[results.Count];
        for (int i = 0; i < results.Count; i++)
        {
            T entry = GetCollectionsEntryFromResponse<T>(results[i]);
            result[i] = entry;
        }
        return result;
    }

    public T GetCollectionsEntryFromResponse<T>(GSData _responseData) where T : CollectionEntry, new()
    {
        T entry = default(T);
        // An entry needs an "_id" object. Its "$oid" string becomes the entry's id and the "body"
        // object holds the serialized fields.
        if (_responseData != null && _responseData.ContainsKey("_id"))
        {
            var _id = _responseData.GetGSData("_id");
            string gameSparksCollectionId = _id.GetString("$oid");
            string _json = _responseData.GetGSData("body").JSON;

            try
            {
                // TypeNameHandling.None ignores type hints in the JSON. Any deserialization
                // failure is swallowed, and the method returns default(T).
                T _entry = GFFSerializator<T>.Deserialize(_json, TypeNameHandling.None);
                _entry.id = gameSparksCollectionId;
                entry = _entry;
            }
            catch (Exception) { }
        }
        return entry;
    }
     
    public void SetCollectionEntry<T>(string _collectionName, string _json, string _entryId, Action<LogEventResponse> _OnComplete) where T : CollectionEntry, new(){
        // Offline the method returns without sending and without invoking the callback.
        if (onlineActivated && GS.Available) {
            // The JSON text must describe an object: the cast to IDictionary fails for an array or
            // a scalar.
            var jsonDictionary = (IDictionary<string, object>)GSJson.From(_json);
            GSData jsonData = new GSData(jsonDictionary);
            if(_entryId == null)
            {
                _entryId = string.Empty;
            }
            new LogEventRequest_SET_COLLECTION_ENTRY ()
                .Set_collectionName (_collectionName)
                .Set_entryId (_entryId)
                .Set_body (jsonData)
                .Send ((response) => {
                    if (_OnComplete != null) {
                        _OnComplete.Invoke (response);
                    }
                });
        }
    }

    public void DeleteFromCollection(string _collectionName, string _fieldName, string _fieldValue, string _magicWord, Action<LogEventResponse> _OnComplete)
    {
        if (onlineActivated && GS.Available)
        {
            // Rows are chosen by one field name and value; the magic word is passed through
            // unchanged.
            new LogEventRequest_DELETE_FROM_COLLECTION()
                .Set_collectionName(_collectionName)
                .Set_fieldName(_fieldName)
                .Set_fieldValue(_fieldValue)
                .Set_magicWord(_magicWord)
                .Send((response) => {
                    if (_OnComplete != null) {
                        _OnComplete.Invoke (response);
                    }
                });
        }
        else
        {
            if (_OnComplete != null)
            {
                _OnComplete.Invoke(logEventErrorResponse);
            }
        }
    }

    //Device Logs

    public void DeviceLog(string message, LogLevel level, Action<bool>callback)
    {        
        // Sends without checking onlineActivated or GS.Available. The callback receives HasErrors,
        // so true means the log failed.
        LogEventRequest_DEVICE_LOG request = new LogEventRequest_DEVICE_LOG();
        request.Set_message(message);        
        // The level travels as its enum name text.
        request.Set_level(level.ToString());
        request.Send((response) => {
            if (callback != null)
            {
                callback.Invoke(response.HasErrors);
            }
        });
    }

    //***** SERVER CONFIG FUNCTIONS ******
    public void GetMaintenanceMode(string _targetPlayerId, Action<bool, LogEventResponse> _OnComplete)
    {
        if (onlineActivated && GS.Available)
        {
            new LogEventRequest_GET_MAINTENANCE_MODE()
                .Set_targetPlayerID(_targetPlayerId)
                .Send((response) => {
                    if (_OnComplete != null)
                    {
                        // A missing flag reads as 0 and therefore as maintenance off.
                        var active = response.ScriptData.GetInt("maintenanceActivated");
                        _OnComplete.Invoke(active.GetValueOrDefault() != 0, response);
                    }
                });
        }
        else
        {
            if (_OnComplete != null)
            {
                _OnComplete.Invoke(false, logEventErrorResponse);
            }
        }
    }

    public void SetMaintenanceMode(bool _maintenanceMode, bool _resetForceUpdate, string _userID, Action<LogEventResponse> _OnComplete)
    {
        if (onlineActivated && GS.Available)
        {
            // Both flags are sent as 1 or 0.
            new LogEventRequest_SET_MAINTENANCE_MODE()
                .Set_playerID(_userID)
                .Set_maintenanceActivated(_maintenanceMode ?  1 : 0)
                .Set_resetForce(_resetForceUpdate ? 1 : 0)
                .Send((response) => {
                    if (_OnComplete != null)
                    {
                        _OnComplete.Invoke(response);
                    }
                });
        }
        else
        {
            if (_OnComplete != null)
            {
                _OnComplete.Invoke(logEventErrorResponse);
            }
        }
    }

    public void SetForceUpdate(string _gameVersion, bool _forceUpdate ,Action<LogEventResponse> _OnComplete)
    {
        if (onlineActivated && GS.Available)
        {
            // forcedUpdate is sent as bool.ToString text ("True"/"False"), the form bool.Parse
            // reads in ReadUpdateInfoFromGSData.
            new LogEventRequest_SET_FORCE_UPDATE()
                .Set_forcedUpdate(_forceUpdate.ToString())
                .Set_gameVersion(_gameVersion)
                .Send((response) => {
                    if (_OnComplete != null)
                    {
                        _OnComplete.Invoke(response);
                    }
                });
        }
        else
        {
            if (_OnComplete != null)
            {
                _OnComplete.Invoke(logEventErrorResponse);
            }
        }
    }    

    public void RetrievePlayerUserName(string playerID, Action<string, LogEventResponse> _OnComplete)
    {
        if (onlineActivated && GS.Available)
        {
            new LogEventRequest_RETRIEVE_USER_NAME()
                .Set_playerID(playerID)
                .Send((response) => {
                    if (_OnComplete != null)
                    {
                        // The name is the string under "result", null if absent; offline it is an
                        // empty string.
                        _OnComplete.Invoke(response.ScriptData.GetString("result"), response);
                    }
                });
        }
        else
        {
            if (_OnComplete != null)
            {
                _OnComplete.Invoke(string.Empty, logEventErrorResponse);
            }
        }
    }

    public void AuthenticateAsAdmin(string username, string password, Action<ServerTimedAuthenticationResponse> _OnAuthenticated)
    {
        if(onlineActivated && GS.Available)
        {
            Dictionary<string, object> scriptData = new Dictionary<string, object>();

            // deviceId prefers GameFSM's identifier and falls back to Unity's
            // SystemInfo.deviceUniqueIdentifier when no GameFSM instance exists.
            if(GameFSM.Instance != null)
            {
                scriptData.Add("deviceId", GameFSM.Instance.DeviceUniqueIdentifier);
            }
            else
            {
                scriptData.Add("deviceId", SystemInfo.deviceUniqueIdentifier);
            }
            scriptData.Add("deviceName","Admin Support");
            // devicePlatform is the RuntimePlatform enum value itself; ghAdmin is the string
            // "true", not a bool.
            scriptData.Add("devicePlatform", Application.platform);
            scriptData.Add("ghAdmin", "true");

            // The credentials and this script data go to AuthenticateWithUsernamePassword together
            // with the callback.
            AuthenticateWithUsernamePassword(username, password, scriptData, _OnAuthenticated);
        }        
        else if (_OnAuthenticated != null)
        {
            _OnAuthenticated.Invoke(authenticateErrorResponse);
        }
    }

	public void ReplaceFiles(string sourcePlayerId, Action<LogEventResponse> _onComplete  )
	{
		if (onlineActivated && GS.Available)
		{
			// Only the source player id is sent.
			new LogEventRequest_REPLACE_PLAYER_FILES()
				.Set_sourcePlayerId(sourcePlayerId)
				.Send((response) => {
					if (_onComplete != null)
					{				
						_onComplete.Invoke(response);
					}
				});
		}
		else
		{
			if (_onComplete != null)
			{
				_onComplete.Invoke(logEventErrorResponse);
			}
		}
	}

	public void GetLastSeen(string targetPlayerID, Action<DateTime, LogEventResponse> _onComplete  )
	{
		// DateTime.MinValue is the offline answer. Online replies do not produce it, since a
		// missing timestamp reads as 0 and maps to 1970-01-01.
		DateTime result = DateTime.MinValue;
		if (onlineActivated && GS.Available)
		{
			new LogEventRequest_GET_LAST_SEEN()
				.Set_playerID(targetPlayerID) 
				.Send((response) => {
					if (_onComplete != null)
					{
						// lastDateTimestamp is milliseconds since 1970-01-01: 86400000 gives
						// 1970-01-02.
						result =  new DateTime(1970, 1, 1).AddMilliseconds(response.ScriptData.GetLong("lastDateTimestamp").GetValueOrDefault());						
						_onComplete.Invoke(result, response);
					}
				});
		}
		else
		{
			if (_onComplete != null)
			{
				_onComplete.Invoke(result, logEventErrorResponse);
			}
		}
	}
	public void GetCreationDate( Action<DateTime, LogEventResponse> _onComplete  )
	{
		DateTime result = DateTime.MinValue;
		if (onlineActivated && GS.Available)
		{
			new LogEventRequest_GET_CREATION_DATE()
				.Send((response) => {
					if (_onComplete != null)
					{
						// creationDate uses the same millisecond epoch conversion as GetLastSeen,
						// with the same 1970-01-01 result for a missing key.
						result = new DateTime(1970, 1, 1).AddMilliseconds(response.ScriptData.GetLong("creationDate").GetValueOrDefault());
						_onComplete.Invoke(result, response);
					}
				});
		}
		else
		{
			if (_onComplete != null)
			{				
				_onComplete.Invoke(result, logEventErrorResponse);
			}
		}
	}

	public void ChangeUserName(string targetPlayerId, string customUserName, Action<bool>callback)
	{
		if (string.IsNullOrEmpty(customUserName))
		{
			customUserName = "Unnamed";
		}
		// Like DeviceLog, this sends without the online check, and a true passed to the callback
		// means the reply carried errors.
		LogEventRequest_CHANGE_USER_NAME request = new LogEventRequest_CHANGE_USER_NAME();
		request.Set_targetPlayerId(targetPlayerId);
		request.Set_customUserName(customUserName);
		request.Send((response) => {
			if (callback != null)
			{
				callback.Invoke(response.HasErrors);
			}
		});
	}	
}
