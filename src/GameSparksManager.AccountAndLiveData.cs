/*
 * Wraps GameSparks requests for sign-up, password and device login, profile changes, and server
 * events that save, upload, download and persist the player's live game data. Each method builds
 * one request, sends it and reports through the caller's callback. Most events also send a
 * platform attribute with the "Stores." prefix removed and a device string made of the model and
 * the unique identifier. The liveData field is the shared state that the save events and the
 * binary upload serialize. Uploads subscribe a one-shot listener before asking for an upload URL,
 * and downloads run in coroutines or asynchronous callbacks that report once results are gathered.
 */
#pragma warning disable 618
using System;
using System.Collections;
using System.Collections.Generic;
using Firebase.Messaging;
using GameSparks.Api.Messages;
using GameSparks.Core;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Serialization;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GeneraNeuron;
using UnityEngine.Rendering;

public partial class GameSparksManager : MonoBehaviour
{
    /// <summary>
    /// Read by both save events and the binary upload, so it must be assigned before they are
    /// called; otherwise ToGSData or the serializer receives null.
    /// </summary>
    public GameData liveData;
    
    public void GameSparksSignUp(string username, string pass, Action<RegistrationResponse> OnAddAccountComplete)
    {
        // The same string is used as both the display name and the login user name.
        new RegistrationRequest()
            .SetDisplayName(username)
            .SetUserName(username)
            .SetPassword(pass)
            .Send(OnAddAccountComplete);
    }
    
    public void GameSparksAuthenticationRequest(string username, string pass, Action<AuthenticationResponse> OnComplete)
    {
        new AuthenticationRequest()
            .SetUserName(username)
            .SetPassword(pass)
            .Send(OnComplete);
    }

    public void GameSparksAuthenticationRequestDeviceId(string deviceId, Action<AuthenticationResponse> OnComplete)
    {
        // The display name and the OS value are fixed, whatever platform the game actually runs
        // on.
        new DeviceAuthenticationRequest()
            .SetDisplayName("isometricanimals")
            .SetDeviceOS("IOS")
            .SetDeviceId(deviceId)
            .Send(OnComplete);
        
    }
    
    /// <summary>
    /// Differs from the device login above only in the fixed display name it sends.
    /// </summary>
    public void GameSparksAuthenticationRequestTestDeviceId(string deviceId, Action<AuthenticationResponse> OnComplete)
    {
        new DeviceAuthenticationRequest()
            .SetDisplayName("Audioshop")
            .SetDeviceOS("IOS")
            .SetDeviceId(deviceId)
            .Send(OnComplete);
        
    }
    
    
    public void GameSparksChangeUserDetails(string displayname, string avatarURL, Action<ChangeUserDetailsResponse> OnComplete)
    {
        new ChangeUserDetailsRequest()
            .SetDisplayName(displayname)
            .Set_profile(avatarURL)
            .Send(OnComplete);
    }

    public void GameSparksLogEvent(string eventType, Action<LogEventResponse> _onComplete, GSRequestData requestData)
    {
        // The callback is null-checked, so callers may pass null to fire and forget.
        new LogEventRequest().SetEventKey(eventType).SetEventAttribute("platform", gameObject.GetPlatform().Replace("Stores.", "")).SetEventAttribute("userData", requestData).SetEventAttribute("device", $"{SystemInfo.deviceModel} ({SystemInfo.deviceUniqueIdentifier})").Send((response) =>
        {
            if (_onComplete != null)
                _onComplete.Invoke(response);
        });
    }

    public void GameSparksLogEvent(string eventType, Action<LogEventResponse, List<MatchResultSummary>> _onComplete, GSRequestData requestData, bool showResponse = false)
    {
        new LogEventRequest().SetEventKey(eventType).SetEventAttribute("platform", gameObject.GetPlatform().Replace("Stores.", "")).SetEventAttribute("userData", requestData).SetEventAttribute("device", $"{SystemInfo.deviceModel} ({SystemInfo.deviceUniqueIdentifier})").Send((response) =>
        {
            // Without script data the callback gets a null list rather than an empty one, so
            // callers must check for null.
            if (_onComplete != null && response.ScriptData != null)
            {
                List<MatchResultSummary> matchResults = new List<MatchResultSummary>();
                var results = response.ScriptData.GetGSDataList("matchResults");
                foreach (var result in results)
                {
                    matchResults.Add(MatchResultSummary.CreateInstance(result));
                }
                _onComplete.Invoke(response, matchResults);
            }
            else if (_onComplete != null)
            {
                _onComplete.Invoke(response, null);
            }
        });
    }
    
    public void GameSparksGetOngoingMatches(Action<LogEventResponse, List<OngoingMatch>> _onComplete)
    {
        // Created before sending and captured by every download callback below, so it collects
        // matches across all the asynchronous downloads.
        List<OngoingMatch> result = new List<OngoingMatch>();
        new LogEventRequest().SetEventKey("getOngoingMatches").SetEventAttribute("platform", gameObject.GetPlatform().Replace("Stores.", ""))
        .Send((response) => 
        {
            // On a server error the callback receives the still-empty list.
            if(response.HasErrors){
                if(_onComplete != null)
                    _onComplete.Invoke(response, result);
                return;
            }else{
                // With no callback there is no one to report to, so no snapshots are downloaded.
                if(_onComplete == null)
                    return;
                List<GSData> ongoingMatchesList = response.ScriptData.GetGSDataList("ongoingMatches");
                // Shared by all download closures, so only the first failure reports, and any
                // download that finishes later is dropped.
                bool downloadFailed = false;
                foreach(GSData ongoingMatch in ongoingMatchesList)
                {
                    OngoingMatch currentOngoing = OngoingMatch.CreateInstance(ongoingMatch);
                    GFFOnlineManager.Instance.DownloadFile<MatchSnapshot>(currentOngoing.matchSnapshotUploadId, (_downloadResponse, _matchSnapshot) => 
                    {
                        if(_downloadResponse.HasErrors)
                        {
                            if(!downloadFailed)
                            {
                                downloadFailed = true;
                                // Reports the stored logEventErrorResponse instead of the original
                                // response, which itself had no errors.
                                _onComplete.Invoke(logEventErrorResponse, result);
                            }
                            return;
                        }
                        if(downloadFailed)
                            return;
                        currentOngoing.matchSnapshot = _matchSnapshot;
                        result.Add(currentOngoing);
                        // Completion is counted rather than ordered, so results appear in the
                        // order downloads finish. For example, with 3 matches finishing as 2, 0
                        // and 1, the list holds them in that order and the callback fires on the
                        // third add.
                        if(result.Count ==  ongoingMatchesList.Count)
                        {
                            _onComplete.Invoke(response, result);
                        }
                    }, CompressionMode.LZ4XAssetBundle);
                }
                // No download callbacks run for an empty list, so this branch is the only place
                // the empty case reports.
                if(ongoingMatchesList.Count == 0)
                {
                    if(_onComplete != null)
                        _onComplete.Invoke(response, result);
                    return;
                }
            }
        });
    }

    public void GameSparksSaveLiveData(Action<LogEventResponse> _onComplete)
    {
        // Sent with durability off, so the request is not queued for a later retry.
        new LogEventRequest().SetEventKey("saveLiveData")
        .SetEventAttribute("platform", gameObject.GetPlatform().Replace("Stores.", ""))
        .SetEventAttribute("liveData", liveData.ToGSData())
        .SetEventAttribute("device",$"{SystemInfo.deviceModel} ({SystemInfo.deviceUniqueIdentifier})")
        .SetDurable(false).Send((response) => 
        {
            if(_onComplete != null)
                _onComplete.Invoke(response);
        });
    }


    public void GameSparksUploadSavedProgress(Action<UploadCompleteMessage> _OnUploadComplete)
    {
        // Serialized at call time, so changes made to liveData after this call are not part of the
        // upload.
        byte[] fileData = GLBMT.ByteArraySerializer.SerializeToByteArray(liveData);
        string fileType = "binary";
        string filename = "liveData.gs";
        // Declared first and assigned afterwards so the lambda can refer to itself when it
        // unsubscribes.
        Action<UploadCompleteMessage> wrapper = null;
        wrapper = (_uploadCompleteMessage) =>
        {
            GSData scriptData = _uploadCompleteMessage.ScriptData;
    
            if (scriptData != null)
            {
                if (scriptData.ContainsKey("quarantine"))
                {
                    bool? quarantine = scriptData.GetBoolean("quarantine");

                    // A missing or null boolean counts as false.
                    bool b = quarantine.HasValue && quarantine.Value;
                    
                    if (b)
                    {
                        // Marks GameFSM.liveData as quarantined, not this manager's liveData
                        // field.
                        if(GameFSM.liveData != null)
                            GameFSM.liveData.quarantine = true;
                    }
                }
            }
            
            // Unsubscribing before the callback makes the listener fire only once per upload.
            UploadCompleteMessage.Listener -= wrapper;
            _OnUploadComplete(_uploadCompleteMessage);
        };
        // Subscribed before the URL request, so a completion message that arrives quickly is not
        // missed.
        UploadCompleteMessage.Listener += wrapper;
        new GetUploadUrlRequest().SetShareable(false).SetDurable(false).Send((response) =>
        {
            if (!response.HasErrors) {
                // The actual upload of the bytes to the returned URL happens in this coroutine.
                StartCoroutine(DoUploadTextFile(fileData, fileType, response.Url, filename));
            }else{
                // When getting the URL fails, the caller receives the stored
                // uploadCompleteErrorMessage instead.
                _OnUploadComplete(uploadCompleteErrorMessage);
            }
        });
    }

    public void GameSparksUpdateLiveDataWithoutResetting(Action<LogEventResponse> _onComplete)
    {
        // Uses the same event key as the save above but sends no device attribute.
        new LogEventRequest().SetEventKey("saveLiveData").SetEventAttribute("platform", gameObject.GetPlatform().Replace("Stores.", "")).SetEventAttribute("liveData", liveData.ToGSData())
            .SetDurable(false).Send((response) =>
            {
                if(_onComplete != null)
                    _onComplete.Invoke(response);

            });
    }
    

    public void GameSparksGetSavedProgress(string uploadId, Action<GetUploadedResponse, byte[]> _OnFinishedDownload)
    {
        new GetUploadedRequest().SetUploadId(uploadId).Send((response) =>
        {
            if (response.HasErrors)
            {
                _OnFinishedDownload(response,null);
            }
            else
            {
                // The download only starts when the returned URL contains the requested id.
                // Otherwise neither the download nor the callback happens.
                if (response.Url.Contains(uploadId))
                {
                    StartCoroutine(DoFileDownload(response, _OnFinishedDownload));
                }
            }
        });
    }

    public void GameSparksPersistTask(string gameDataId,string taskManagerId, bool quarantine, Action<string,string> _OnComplete)
    {
        new LogEventRequest().SetEventKey("persistTask")
        .SetEventAttribute("platform", gameObject.GetPlatform().Replace("Stores.", ""))
        .SetEventAttribute("gameDataId", gameDataId)
        .SetEventAttribute("taskManagerId", taskManagerId)
        .SetEventAttribute("quarantine", quarantine)
        .Send((response) => 
        {
            // Both ids stay null on error or missing script data, so callers can detect failure by
            // checking for null.
            string _gameDataId = null, _taskManagerId = null;
            if(!response.HasErrors){
                if(response.ScriptData != null)
                {
                    _gameDataId = response.ScriptData.GetString("gameDataId");
                    _taskManagerId  = response.ScriptData.GetString("taskManagerId");
                }
            }
            if(_OnComplete != null)
                _OnComplete(_gameDataId, _taskManagerId);
        });
    }
    
    
}
#pragma warning restore 618
