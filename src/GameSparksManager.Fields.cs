using System;
using System.Collections.Generic;
using GameSparks.Api.Messages;
using GameSparks.Api.Responses;
using UnityEngine;

public partial class GameSparksManager : MonoBehaviour
{
    const double MS_PER_DAY = 86400000.0;

    private static GameSparksManager _instance;
    public static GameSparksManager Instance
    {
        get { return _instance; }
    }

    GameSparksUnity gameSparksUnity;

    /// <summary>
    /// Requests are sent only while the online manager has online activated.
    /// </summary>
    bool onlineActivated
    {
        get { return GFFOnlineManager.Instance != null && GFFOnlineManager.Instance.OnlineActivated; }
    }

    // Canned responses built in Awake, answered when online is off or GS is unavailable.
    public ServerTimedAuthenticationResponse authenticateErrorResponse;
    public RegistrationResponse registrationErrorResponse;
    public DismissMessageResponse dismissMessageErrorResponse;
    public UploadCompleteMessage uploadCompleteErrorMessage;
    public GetUploadedResponse getUploadErrorResponse;
    public GetPropertyResponse getPropertyErrorResponse;
    public LogEventResponse logEventErrorResponse;
    public static LogEventResponse logEventOkResponse;
    public PushRegistrationResponse pushRegistrationErrorResponse;

    Action<OnlineMessage> onlineMessageCallback;
    Action<ClanMessage> clanChatCallback;
    static Action unseenChatCallback;
    Action<OrbDonation> recievedOrbsCallback;
    Action<int, int, float, float> arenaStateChangeCallback;
    Action clanWarConfigChangeCallback;
    Action<ClanWarDetails.WarOrder> clanWarOrderCallback;

    HashSet<string> missingEventIds = new HashSet<string>();
    string invalidEventId;
    int invalidEventIdRetryCount;

    /// <summary>
    /// The device attribute sent with player events: model and unique identifier.
    /// </summary>
    public static string getDeviceInfo()
    {
        return string.Format("{0} ({1})", SystemInfo.deviceModel, SystemInfo.deviceUniqueIdentifier);
    }
}
