using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public partial class OnlineMessagesController : MonoBehaviour
{
    const string NEXT_CLEANUP_KEY = "OnlineMessagesNextCleanup";
    const string TIME_FORMAT = "yyyy-MM-dd HH:mm:ss";
    const string TMP_MESSAGE_PREF_KEY = "OnlineMessagesTmpCache";

    public static OnlineMessagesController Instance { get; private set; }

    /// <summary>
    /// Most messages the persistent log keeps, new ones included.
    /// </summary>
    public int maxOnlineMessagesLogLength = 50;

    public OnlineSeasonEndSO onlineSeasonEndSO;
    public OnlineClanSeasonEndSO onlineClanSeasonSO;
    public OnlineClanWarResultSO onlineClanWarResultSO;

    bool hasUnreadMessages;
    List<OnlineMessage> listOfNewOnlineMessages = new List<OnlineMessage>();
    DateTime nextCleanup;

    // Messages pushed while playing, kept one a line until they are loaded.
    StringBuilder builder = new StringBuilder();
    bool canClearCache;
}
