/*
 * Keeps the player's inbox of server messages in sync and turns reward-bearing ones into gifts or
 * pending rewards. ForceCheckForNewOnlineMessages replaces messages with the server inbox,
 * rewrites each entry through ProcessMessage, raises events, fetches clan orb donations and
 * quarantine admin changes, and starts a server cleanup whose due time is kept in PlayerPrefs.
 * Messages pushed while the game runs are appended as JSON lines to a PlayerPrefs cache through
 * builder. LoadAndParseTmpMessageCache replays that cache through TryRegisterNewOnlineMessage into
 * listOfNewOnlineMessages, and ProcessAndRetrieveNewOnlineMessages moves that list into the saved
 * log, trimmed to maxOnlineMessagesLogLength.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using System;
using Newtonsoft.Json;

using DG.Tweening;
using System.Text;
using System.Globalization;


public partial class OnlineMessagesController : MonoBehaviour
{
    /// <summary>
    /// Replaced as a whole by each successful server fetch, then rewritten in place entry by entry
    /// by ProcessMessage.
    /// </summary>
    protected List<OnlineMessage> messages = new List<OnlineMessage>();
    /// <summary>
    /// Set to true during a fetch when any message is unseen; only MarkAllMessagesAsRead or this
    /// setter sets it back to false.
    /// </summary>
    public bool HasUnreadMessages { get => hasUnreadMessages; set => hasUnreadMessages = value; }
    public List<OnlineMessage> Messages => messages;

    /// <summary>
    /// Invoked at the start of ForceCheckForNewOnlineMessages, before the server request is issued.
    /// </summary>
    public static event Action OnNewOnlineMessagesRequestEnds;
    public static event Action OnNewOnlineMessages;
    /// <summary>
    /// A fetch raises this for at most one message, while TryRegisterNewOnlineMessage raises it for
    /// every newly registered message flagged for automatic display.
    /// </summary>
    public static event Action<OnlineMessage> OnNewAutomaticallyShowedMessage;
    public static event Action OnActionPerformed;

    private void Awake()
    {
        // The static DestroyTmpJSONCache reaches the cache state through this reference.
        Instance = this;

        // Each message pushed by the online manager is serialized into the PlayerPrefs cache by
        // OnRecievedOnlineMessage; the callback is removed in OnDestroy.
        GFFOnlineManager.Instance.AddOnlineMessageCallback(OnRecievedOnlineMessage);

        // With no saved time, cleanup is scheduled one day ahead. Otherwise the string is parsed
        // with TIME_FORMAT and a fixed en-US culture. A string that does not parse also
        // reschedules.
        string savedCleanupTime = PlayerPrefs.GetString(NEXT_CLEANUP_KEY, null);
        if (string.IsNullOrEmpty(savedCleanupTime)) SetNextCleanup();
        else
        {
            CultureInfo provider = new CultureInfo("en-US");
            if (!DateTime.TryParseExact(savedCleanupTime, TIME_FORMAT, provider, DateTimeStyles.AdjustToUniversal, out nextCleanup)) SetNextCleanup();
        }
    }

    private void OnDestroy()
    {
        if (GFFOnlineManager.Instance != null) GFFOnlineManager.Instance.RemoveOnlineMessageCallback(OnRecievedOnlineMessage);
        Instance = null;
        // Setting the static events to null drops every subscriber, including those on other
        // objects, so they must subscribe again for a new instance.
        OnNewOnlineMessagesRequestEnds = null;
        OnNewOnlineMessages = null;
        OnNewAutomaticallyShowedMessage = null;
    }

    private void Update()
    {
        // Uses unscaled time, so a zero timeScale does not hold the check back. The flag is
        // cleared before the fetch, so DelayedCheckOrbs can arm a new check at once.
        if (Time.unscaledTime > m_checkOrbsAt && m_checkingOrbs)
        {
            m_checkingOrbs = false;

            GetOrbDonations();
        }
    }

    public void ForceCheckForNewOnlineMessages()
    {
        if (OnNewOnlineMessagesRequestEnds != null) OnNewOnlineMessagesRequestEnds.Invoke();

        GFFOnlineManager.Instance.GetOnlineMessages((result, success) =>
        {
            if (success)
            {
                // Only the first unseen auto-show message in a fetch is raised. It is marked seen
                // locally and on the server, so later fetches skip it. With unseen auto-show
                // entries A and B, A is raised now and B is not. hasUnreadMessages is set before
                // the seen flag changes, so A still counts as unread.
                bool showedAutomaticAlready = false;
                this.messages = result;
                for (int i = 0; i < this.messages.Count; i++)
                {
                    if (!this.messages[i].seen) hasUnreadMessages = true;

                    // Rewriting runs before the auto-show check, so listeners receive the gift
                    // form of reward messages.
                    this.messages[i] = ProcessMessage(this.messages[i]);

                    // Without a subscriber nothing is raised and nothing is marked seen.
                    if (!showedAutomaticAlready && this.messages[i].hasToShowAutomatically && !this.messages[i].seen && OnNewAutomaticallyShowedMessage != null)
                    {
                        OnNewAutomaticallyShowedMessage(this.messages[i]);
                        this.messages[i].seen = true;
                        GFFOnlineManager.Instance.MarkMessageAsRead(this.messages[i].id, null);

                        showedAutomaticAlready = true;
                    }
                }

                // Reads the property, so an unread flag left over from an earlier fetch also
                // raises the event.
                if (HasUnreadMessages && OnNewOnlineMessages != null)
                {
                    OnNewOnlineMessages();
                }
            }
        });

        if (Clan.HasClan) GetOrbDonations();

        if (GameFSM.liveData.quarantine)
        {
            // Inside this callback the lambda parameter messages hides the messages field, which
            // stays untouched here.
            GFFOnlineManager.Instance.GetMessagesOfType("AdminChanges", false, (messages, success) =>
            {
                if (messages.Count > 0)
                {
                    for (int index = 0; index < messages.Count; index++)
                    {
                        Dictionary<string, System.Object> messageObj = (Dictionary<string, System.Object>)messages[index];

                        if (messageObj != null) ProcessAdminMessage(messageObj);
                    }
                }
            });
        }

        // If the server delete fails, nextCleanup is not moved forward, and the next check tries
        // again.
        if (DateTime.UtcNow > nextCleanup) CleanUpNow();
    }

    /// <summary>
    /// Entries without an "id" are ignored. The message is consumed on the server first, and its
    /// keys are applied only if that succeeds. "gems" and "fame" are handled, and other keys are
    /// skipped. The game is saved once per key, skipped keys included.
    /// </summary>
    private void ProcessAdminMessage(Dictionary<string, System.Object> messageObj)
    {
        if (messageObj != null)
        {
            if (messageObj.ContainsKey("id"))
            {
                string id = (string)messageObj["id"];

                GFFOnlineManager.Instance.ConsumeMessage(id, (success) =>
                {
                    if (success)
                    {
                        foreach (string key in messageObj.Keys)
                        {
                            switch (key)
                            {
                                case "gems":
                                    SetResource(messageObj, key);
                                    break;
                                case "fame":
                                    // Unboxing cast: the stored object must be a boxed int, and
                                    // any other numeric type throws InvalidCastException.
                                    int fameToAdd = (int)messageObj[key];
                                    GameFSM.userSaveGame.GetUserInfo().OverrideFameOLD(fameToAdd);
                                    GameFSM.userSaveGame.GetUserInfo().OverrideFame(fameToAdd);
                                    if (CityHud.Instance != null) CityHud.Instance.RefreshFame();
                                    break;
                                default:
                                    break;
                            }
                            SaveGameManager.Instance.SaveGame();
                        }
                    }
                });
            }
        }
    }

    /// <summary>
    /// Always targets HARD_COIN, whatever key is passed. The balance is reset before the value is
    /// added. The HUD receives the value as both of its amounts.
    /// </summary>
    private void SetResource(Dictionary<string, System.Object> messageObj, string key)
    {
        int newValue = (int)messageObj[key];
        GFFResourcesManager.Instance.Reset(ResourceTypes.HARD_COIN);
        GFFResourcesManager.Instance.TryAdd(ResourceTypes.HARD_COIN, newValue, null, false, true, true);
        if (CityHud.Instance != null)
        {
            CityHud.Instance.HandleOnResourcesModified(ResourceTypes.HARD_COIN, newValue, newValue, null);
        }
    }

    /// <summary>
    /// Reward types are rewritten into TYPE_GIFT through CreateGiftMessageFromClanResults.
    /// Autogifts are consumed on the server unless already performed, and their gifts are stored as
    /// a pending reward. Recovery data attaches extra and localization keys. All other types come
    /// back unchanged.
    /// </summary>
    private OnlineMessage ProcessMessage(OnlineMessage message)
    {
        switch (message.messageType)
        {
            case OnlineMessageType.TYPE_AUTOGIFT:
                try
                {
                    if (!message.actionPerformed)
                    {
                        GFFOnlineManager.Instance.ConsumeMessage(message.id, (success) =>
                        {
                            if (success)
                            {
                                List<GiftManager.Gift> gifts = GFFSerializator<List<GiftManager.Gift>>.Deserialize(message.body, TypeNameHandling.None);
                                RewardsRegistry registry = GiftManager.Instance.CreateGiftRegistry(message.titleKey, gifts.ToArray());
                                GameFSM.gameData.StorePendingReward(registry);
                            }
                        });
                    }
                }
                catch { }
                return message;
            case OnlineMessageType.TYPE_SEASON_END:
                // The body holds a 1-based rank, converted to a 0-based index. Body "3" selects
                // rewards[2], and an unparseable body such as "abc" falls back to rewards[0]. The
                // raw body is also passed on as the position text.
                int position = 1;
                if (!int.TryParse(message.body, out position)) { position = 1; }
                position -= 1;
                ChestReward.ChestRewardInfo reward = onlineSeasonEndSO.rewards[position];
                return CreateGiftMessageFromClanResults(message, reward, message.body);
            case OnlineMessageType.TYPE_CLAN_SEASON_END:
                // Default-constructed objects let the message still become a gift when
                // deserializing or the reward lookup throws.
                OnlineMessageEndClanSeason _message = new OnlineMessageEndClanSeason();
                ChestReward.ChestRewardInfo _reward = new ChestReward.ChestRewardInfo();
                try
                {
                    _message = GFFSerializator<OnlineMessageEndClanSeason>.Deserialize(message.body, TypeNameHandling.None);
                    _reward = onlineClanSeasonSO.GetReward(_message.position, _message.positionInClan);
                }
                catch { }
                // Position goes in as _position and positionInClan as _positionInClan. The
                // localization call receives them in the reverse order.
                return CreateGiftMessageFromClanResults(message, _reward, _message.position.ToString(), _message.positionInClan.ToString());
            case OnlineMessageType.TYPE_CLAN_WAR_RESULT:
                OnlineMessageClanWarResult rankMessage = new OnlineMessageClanWarResult();
                ChestReward.ChestRewardInfo rankReward = new ChestReward.ChestRewardInfo();
                try
                {
                    rankMessage = GFFSerializator<OnlineMessageClanWarResult>.Deserialize(message.body, TypeNameHandling.None);
                    rankReward = onlineClanWarResultSO.GetReward(rankMessage.ranking, rankMessage.reward1, rankMessage.reward2, rankMessage.reward3);
                }
                catch { }
                return CreateGiftMessageFromClanResults(message, rankReward, null);
            case OnlineMessageType.TYPE_RECOVERY_DATA:
                try
                {
                    // Deserialization runs before any assignment, so a failure leaves the message
                    // exactly as received.
                    OnlineMessageRecoveryData messageExtra = GFFSerializator<OnlineMessageRecoveryData>.Deserialize(message.body, TypeNameHandling.None);

                    message.source = "GH_SUPPORT_ONLINE_MESSAGE_SOURCE";
                    message.titleKey = "RESTORE_TITLE";
                    message.descriptionKey = "RESTORE_DESC";

                    message.extra = messageExtra;
                }
                catch (System.Exception)
                {
                }
                break;
            default:
                break;
        }

        return message;
    }

    /// <summary>
    /// Counts only pending new messages, not the saved log.
    /// </summary>
    public bool ThereAreNewOnlineMessages()
    {
        return listOfNewOnlineMessages.Count > 0;
    }

    /// <summary>
    /// Every pending new message counts. Logged messages count only while actionPerformed is false.
    /// </summary>
    public int GetNotPerformedCount()
    {
        int count = 0;

        count += listOfNewOnlineMessages.Count;

        if (GameFSM.gameData.onlineMessagesLog.Count > 0)
        {
            foreach (var item in GameFSM.gameData.onlineMessagesLog)
            {
                if (!item.Value.actionPerformed) count++;
            }
        }

        return count;
    }

    public int GetAllMessagesCount()
    {
        return listOfNewOnlineMessages.Count + GameFSM.gameData.onlineMessagesLog.Count;
    }

    /// <summary>
    /// excessMessages is negative when the log plus the new messages exceed the cap. With a cap of
    /// 20, 18 logged and 5 new, excessMessages is -3, so the last 3 log entries are removed. The
    /// clamp limits removal to the log: with 2 logged and 25 new, only 2 are removed, and all new
    /// ones are registered.
    /// </summary>
    public void ProcessAndRetrieveNewOnlineMessages()
    {
        List<OnlineMessage> messagesLog = GameFSM.gameData.GetOnlineMessagesLog();

        int totalMessages = messagesLog.Count + listOfNewOnlineMessages.Count;
        int excessMessages = maxOnlineMessagesLogLength - totalMessages;

        if (excessMessages < 0)
        {
            int messagesToRemove = Mathf.Clamp(Mathf.Abs(excessMessages), 0, messagesLog.Count);

            for (int i = 0; i < messagesToRemove; i++)
            {
                int lastIndex = messagesLog.Count - 1;
                OnlineMessage message = messagesLog[lastIndex];
                // RemoveMessage tries the new list first, then deletes by id from the saved log,
                // and saves the game each time.
                RemoveMessage(message);
                messagesLog.RemoveAt(lastIndex);
            }
        }

        GameFSM.gameData.RegisterOnlineMessagesInLog(listOfNewOnlineMessages);
        listOfNewOnlineMessages.Clear();
        SaveGameManager.Instance.SaveGame();

        // Sorts newest first by deliveryDate. The difference is truncated to whole seconds: y five
        // seconds after x gives 5, so y comes first, while dates under a second apart compare
        // equal.
        messagesLog.Sort((x, y) => (int)(y.deliveryDate - x.deliveryDate).TotalSeconds);
    }

    /// <summary>
    /// Returns true if the message was found in either store. The game is saved even when nothing
    /// was removed.
    /// </summary>
    public bool RemoveMessage(OnlineMessage _onlineMessage)
    {
        bool removed = listOfNewOnlineMessages.Remove(_onlineMessage);
        if (!removed) removed = GameFSM.gameData.RemoveOnlineMessage(_onlineMessage.id);
        SaveGameManager.Instance.SaveGame();
        return removed;
    }

    /// <summary>
    /// A message still in the new list moves into the log. One already logged only gets its flag
    /// changed on this object. The event and the save happen in both cases.
    /// </summary>
    public void MarkAsPerformed(OnlineMessage _onlineMessage)
    {
        _onlineMessage.actionPerformed = true;
        bool messageRemovedFromNewMessagesList = listOfNewOnlineMessages.Remove(_onlineMessage);
        if (messageRemovedFromNewMessagesList)
        {
            GameFSM.gameData.RegisterSingleOnlineMessageInLog(_onlineMessage);
        }

        if (OnActionPerformed != null)
        {
            OnActionPerformed();
        }

        SaveGameManager.Instance.SaveGame();
    }

    #region NewSeasonEndMessage

    /// <summary>
    /// Uses the same 1-based rank rule as ProcessMessage: body "1" selects rewards[0].
    /// </summary>
    public void AddNewSeasonEndMessage(OnlineMessage _message)
    {
        int position = 1;
        if (!int.TryParse(_message.body, out position)) { position = 1; }
        position -= 1;
        ChestReward.ChestRewardInfo reward = onlineSeasonEndSO.rewards[position];
        listOfNewOnlineMessages.Add(CreateGiftMessageFromClanResults(_message, reward, _message.body));
    }

    /// <summary>
    /// Exceptions from deserializing or from the reward lookup are not caught here and reach the
    /// caller.
    /// </summary>
    public void AddNewClanSeasonEndMessage(OnlineMessage _message)
    {
        OnlineMessageEndClanSeason message = GFFSerializator<OnlineMessageEndClanSeason>.Deserialize(_message.body, TypeNameHandling.None);
        ChestReward.ChestRewardInfo reward = onlineClanSeasonSO.GetReward(message.position, message.positionInClan);
        listOfNewOnlineMessages.Add(CreateGiftMessageFromClanResults(_message, reward, message.position.ToString(), message.positionInClan.ToString()));
    }

    /// <summary>
    /// On any exception the message is not added, and no error is reported.
    /// </summary>
    public void AddNewClanWarResultMessage(OnlineMessage _message)
    {
        try
        {
            OnlineMessageClanWarResult message = GFFSerializator<OnlineMessageClanWarResult>.Deserialize(_message.body, TypeNameHandling.None);
            ChestReward.ChestRewardInfo reward = onlineClanWarResultSO.GetReward(message.ranking, message.reward1, message.reward2, message.reward3);
            listOfNewOnlineMessages.Add(CreateGiftMessageFromClanResults(_message, reward, null));
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// toReturn ends up as _message itself, so the caller's object is rewritten in place. Its body
    /// is replaced by the serialized gift, and its type becomes TYPE_GIFT. The description is
    /// localized with positionInClan first, then position.
    /// </summary>
    public OnlineMessage CreateGiftMessageFromClanResults(OnlineMessage _message, ChestReward.ChestRewardInfo _reward, string _position, string _positionInClan = null)
    {
        OnlineMessage toReturn = new OnlineMessage();
        OnlineGiftMessageSO.GiftContent gift = new OnlineGiftMessageSO.GiftContent();
        gift.chestReward = _reward;
        gift.chestModelPath = "MerchantChest/Merchant_SpecialOffer_Chest_Prefab";

        toReturn = _message;
        toReturn.descriptionKey = RebornLocalization.Get(_message.descriptionKey, _positionInClan, _position);
        toReturn.messageType = OnlineMessageType.TYPE_GIFT;
        toReturn.chestModelPath = gift.chestModelPath;
        toReturn.body = GFFSerializator<OnlineGiftMessageSO.GiftContent>.Serialize(gift, TypeNameHandling.None);

        return toReturn;
    }
    #endregion

    #region FeedbackWindow
    /// <summary>
    /// canClearCache is true after LoadAndParseTmpMessageCache and false after any pushed message.
    /// A message pushed since the last load therefore keeps the cache from being wiped.
    /// </summary>
    public static void DestroyTmpJSONCache()
    {
        if (Instance != null && Instance.canClearCache)
        {
            Instance.builder = new StringBuilder();
            PlayerPrefs.SetString(TMP_MESSAGE_PREF_KEY, string.Empty);
            PlayerPrefs.Save();
        }
    }
    #endregion

    #region Common
    /// <summary>
    /// Only unseen messages trigger a server call, and those calls are made without a completion
    /// callback.
    /// </summary>
    public void MarkAllMessagesAsRead()
    {
        hasUnreadMessages = false;
        for (int i = 0; i < messages.Count; i++)
        {
            if (!messages[i].seen)
            {
                messages[i].seen = true;
                GFFOnlineManager.Instance.MarkMessageAsRead(messages[i].id, null);
            }
        }
    }

    private float m_checkOrbsAt = 0f;
    private bool m_checkingOrbs = false;

    /// <summary>
    /// Debounce: calls made while a check is armed do not push it back. A call at time 10.0 sets
    /// 11.0, and a second call at 10.5 changes nothing.
    /// </summary>
    public void DelayedCheckOrbs()
    {
        if (!m_checkingOrbs)
        {
            m_checkOrbsAt = Time.unscaledTime + 1f;
            m_checkingOrbs = true;
        }
    }

    public void GetOrbDonations()
    {
        // The success flag is not read. Each donation is passed to the resources manager only when
        // that manager exists.
        GFFOnlineManager.Instance.GetOrbDonations((donations, success) =>
        {
            if (GFFResourcesManager.Instance != null)
            {
                for (int i = 0; i < donations.Count; i++)
                {
                    GFFResourcesManager.Instance.OnClanOrbsReceive(donations[i]);
                }
            }
        });
    }

    #endregion

    #region Cache

    /// <summary>
    /// Clearing canClearCache keeps DestroyTmpJSONCache from erasing this message before the cache
    /// is next loaded.
    /// </summary>
    private void OnRecievedOnlineMessage(OnlineMessage messageObj)
    {
        canClearCache = false;
        string json = GFFSerializator<OnlineMessage>.Serialize(messageObj);
        CacheMessageJSON(json);
    }

    /// <summary>
    /// Newline separates records, so any newlines inside the JSON become spaces. Each record is
    /// preceded by "\n", and the whole accumulated builder is written to PlayerPrefs each time.
    /// </summary>
    private void CacheMessageJSON(string json)
    {
        json = json.Replace('\n', ' ');
        builder.Append("\n");
        builder.Append(json);
        PlayerPrefs.SetString(TMP_MESSAGE_PREF_KEY, builder.ToString());
        PlayerPrefs.Save();
    }

    /// <summary>
    /// The stored string is appended to builder, so it keeps accumulating. Split on newline gives
    /// empty and duplicate entries. Entries that fail or yield null are skipped, and repeated ids
    /// are filtered by TryRegisterNewOnlineMessage.
    /// </summary>
    private void LoadAndParseTmpMessageCache()
    {
        canClearCache = true;
        string messagesJSON = PlayerPrefs.GetString(TMP_MESSAGE_PREF_KEY, string.Empty);
        if (!string.IsNullOrEmpty(messagesJSON))
        {
            builder.Append(messagesJSON);
            string[] messages = builder.ToString().Split('\n');
            int length = messages.Length;
            if (length > 0)
            {
                for (int i = 0; i < length; i++)
                {
                    OnlineMessage message = null;
                    try { message = GFFSerializator<OnlineMessage>.Deserialize(messages[i]); }
                    catch (Exception) { }
                    if (message != null) TryRegisterNewOnlineMessage(message);
                }
            }
        }
    }
    #endregion

    /// <summary>
    /// Returns false only when the id is already pending or logged. Otherwise it returns true, even
    /// if a type-specific add swallowed an error. An autogift becomes a pending reward and is not
    /// added to the list. The auto-show event is raised for every registered message flagged for
    /// it.
    /// </summary>
    private bool TryRegisterNewOnlineMessage(OnlineMessage _message)
    {
        bool registered = false;

        var newMessageId = _message.id;
        if (listOfNewOnlineMessages.Exists(x => x.id == newMessageId) || GameFSM.gameData.IsOnlineMessageAlreadyRegistered(newMessageId))
        {
            return registered;
        }

        switch (_message.messageType)
        {
            case OnlineMessageType.TYPE_AUTOGIFT:
                try
                {
                    List<GiftManager.Gift> gifts = GFFSerializator<List<GiftManager.Gift>>.Deserialize(_message.body, TypeNameHandling.None);
                    RewardsRegistry registry = GiftManager.Instance.CreateGiftRegistry(_message.titleKey, gifts.ToArray());
                    GameFSM.gameData.StorePendingReward(registry);
                }
                catch { }
                break;
            case OnlineMessageType.TYPE_SEASON_END:
                AddNewSeasonEndMessage(_message);
                break;
            case OnlineMessageType.TYPE_CLAN_SEASON_END:
                AddNewClanSeasonEndMessage(_message);
                break;
            case OnlineMessageType.TYPE_CLAN_WAR_RESULT:
                AddNewClanWarResultMessage(_message);
                break;
            case OnlineMessageType.TYPE_CLAN_ACTION:
            default:
                listOfNewOnlineMessages.Add(_message);
                break;
        }
        registered = true;
        if (_message.hasToShowAutomatically && OnNewAutomaticallyShowedMessage != null)
        {
            OnNewAutomaticallyShowedMessage(_message);
            return registered;
        }

        return registered;
    }

    #region ddbb
    /// <summary>
    /// The next cleanup is set one day after the current UTC time and saved with TIME_FORMAT, so it
    /// survives restarts.
    /// </summary>
    private void SetNextCleanup()
    {
        nextCleanup = DateTime.UtcNow;
        nextCleanup = nextCleanup.AddDays(1);
        PlayerPrefs.SetString(NEXT_CLEANUP_KEY, nextCleanup.ToString(TIME_FORMAT));
        PlayerPrefs.Save();
    }

    /// <summary>
    /// The delete request runs asynchronously, and the next cleanup is rescheduled only when it
    /// succeeds.
    /// </summary>
    private void CleanUpNow()
    {
        GFFOnlineManager.Instance.DeleteOldMessages((success) =>
        {
            if (success)
            {
                //Set in a day the next cleanup
                SetNextCleanup();
            }
        });
    }
    #endregion
}
