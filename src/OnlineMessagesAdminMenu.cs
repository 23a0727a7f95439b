/*
 * Drives an admin screen that logs into a preview or live backend as an admin, then either sends
 * prepared online messages or shop-offer gifts to players, or opens a recovery screen. Awake wires
 * the buttons and sets the starting panels, and OnDestroy undoes the same subscriptions in the
 * same split. The first instance to wake owns most of the button subscriptions, while every copy
 * adds the toggle, delete, dropdown, offer-id and player-id listeners. A login disconnects, sets
 * the build flags, initializes, then authenticates, and its caller opens the messages or recovery
 * window according to recoveryMode. A template message is built from the selected dropdown entry,
 * while an offer is first fetched by id from a collection and wrapped in a gift message before
 * sending. The flags previewMode, recoveryMode, messageActivate and offerActivate are set by
 * clicks and input changes, and they decide which send buttons show and which of the admin's own
 * ids is used.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GameSparks.Api.Responses;


public partial class OnlineMessagesAdminMenu : MonoBehaviour
{
    /// <summary>
    /// Backing field for Instance. Only the first Awake sets it, and OnDestroy clears it only when
    /// the destroyed object is that same instance.
    /// </summary>
    private static OnlineMessagesAdminMenu m_instance;
    public static OnlineMessagesAdminMenu Instance
    {
        get
        {
            return m_instance;
        }
    }

    /// <summary>
    /// The player-id listener and the quality call run for every copy. The block inside the null
    /// check runs only for the instance that becomes m_instance.
    /// </summary>
    public void Awake()
    {
        playerIds.onValueChanged.AddListener(OnPlayerdIdsValueChange);
        quality.SetQuality(QualitySettingsConfigurator.QualitySelector.Quality5, 1f);

        if(m_instance == null)
        {
            m_instance = this;
            
            sendMessage.OnClickEvent += OnClickSendMessage;
            sendMessageToMyself.OnClickEvent += OnClickSendMessageToMyself;
            sendOffer.OnClickEvent += OnClickSendOffer;
            sendOfferTomyself.OnClickEvent += OnClickSednOfferToMyself;
            newMessage.OnClickEvent += OnNewMessageClicked;

            loginPreview.OnClickEvent += OnClickLoginPreview;
            loginLive.OnClickEvent += OnClickLoginLive;

            // Starts on the chooser screen. The other panels and every send button stay hidden
            // until a mode is picked and then a dropdown entry or an offer id is given.
            messagesOrRecoveryScreen.SetActive(true);
            recoveryScreen.SetActive(false);
            recoveryScreenIxnetor.SetActive(false);
            initialScreen.SetActive(false);
            connectingWindow.SetActive(false);
            messagesScreen.SetActive(false);

            sendOffer.gameObject.SetActive(false);
            sendOfferTomyself.gameObject.SetActive(false);
            sendMessage.gameObject.SetActive(false);
            sendMessageToMyself.gameObject.SetActive(false);
            deleteMessage.gameObject.SetActive(false);
            playerIds.transform.parent.gameObject.SetActive(false);
            createMessageWindow.gameObject.SetActive(false);

            //Gamesparks version live or preview
            gameSparksToggle.Initialize(false);

            recoverySystemBtn.OnClickEvent += OnClickRecoveryBtnClicked;
            messagesBtn.OnClickEvent += OnMessagesBtnClicked;
        }

        // These subscriptions sit outside the singleton check, so each copy adds them, and each
        // copy's OnDestroy removes them again.
        gameSparksToggle.btn.OnClickEvent += OnToggleClicked;

        deleteMessage.OnClickEvent += OnDeleteMessageClicked;
        allMessages.onValueChanged.AddListener(OnMessageValueChanged);
        messageOfferId.onValueChanged.AddListener(OnMessageOfferIdValueChange);
    }

    /// <summary>
    /// Mirrors Awake: the singleton-only handlers are removed only when this object is the
    /// registered instance, and the per-copy listeners are always removed.
    /// </summary>
    public void OnDestroy()
    {
        if(m_instance == this)
        {
            m_instance = null;
            
            recoverySystemBtn.OnClickEvent -= OnClickRecoveryBtnClicked;
            messagesBtn.OnClickEvent -= OnMessagesBtnClicked;
            loginPreview.OnClickEvent -= OnClickLoginPreview;
            loginLive.OnClickEvent -= OnClickLoginLive;
            sendMessage.OnClickEvent -= OnClickSendMessage;
            sendMessageToMyself.OnClickEvent -= OnClickSendMessageToMyself;
            sendOffer.OnClickEvent -= OnClickSendOffer;
            sendOfferTomyself.OnClickEvent -= OnClickSednOfferToMyself;
            newMessage.OnClickEvent -= OnNewMessageClicked;
        }

        deleteMessage.OnClickEvent -= OnDeleteMessageClicked;
        allMessages.onValueChanged.RemoveListener(OnMessageValueChanged);
        messageOfferId.onValueChanged.RemoveListener(OnMessageOfferIdValueChange);

        playerIds.onValueChanged.RemoveListener(OnPlayerdIdsValueChange);
        gameSparksToggle.btn.OnClickEvent -= OnToggleClicked;
    }

    /// <summary>
    /// Disconnects first so that Init starts again with PreviewBuild set to false. Authentication
    /// runs only when Init reports success. If Init fails, neither the connecting window nor the
    /// callback is touched again here.
    /// </summary>
    public void LoginLive(Action<ServerTimedAuthenticationResponse> _callback)
    {
        connectingWindow.SetActive(true);
        error.SetActive(false);

        GFFOnlineManager.Instance.Disconnect();
        
        GameSparksSettings.PreviewBuild = false;
        GFFOnlineManager.PerformingMaintenance = true;

        GFFOnlineManager.Instance.Init(_succes =>
        {
            if(_succes)
            {
                GFFOnlineManager.Instance.AuthenticateAsAdmin(user, pass, (ServerTimedAuthenticationResponse obj) =>
                {
                    connectingWindow.SetActive(false);
                    if(_callback != null)
                    {
                        _callback(obj);
                    }
                });
            }
        });        
    }

    /// <summary>
    /// Same sequence as LoginLive, except that PreviewBuild is set to true before Init.
    /// </summary>
    public void LoginPreview(Action<ServerTimedAuthenticationResponse> _callback)
    {
        connectingWindow.SetActive(true);
        error.SetActive(false);

        GFFOnlineManager.Instance.Disconnect();

        GameSparksSettings.PreviewBuild = true;
        GFFOnlineManager.PerformingMaintenance = true;
        
        GFFOnlineManager.Instance.Init(_succes =>
        {
            if (_succes)
            {
                GFFOnlineManager.Instance.AuthenticateAsAdmin(user, pass, (ServerTimedAuthenticationResponse obj) =>
                {
                    connectingWindow.SetActive(false);
                    if(_callback != null)
                    {
                        _callback(obj);
                    }
                });
            }
        });
    }

    /// <summary>
    /// Public entry point. Unlike InitializeMessagesWindow, it also hides the player-id panel and
    /// does not load a language.
    /// </summary>
    public void InitializeMessagesScreen()
    {
        initialScreen.SetActive(false);
        messagesScreen.SetActive(true);
        playerIds.transform.parent.gameObject.SetActive(false);
        GetAllMessages();
    }

    private void InitializeMessagesWindow()
    {
        initialScreen.SetActive(false);
        messagesScreen.SetActive(true);
        // Loads the language named by the lower-cased system language, e.g. SystemLanguage.English
        // gives "english".
        LocalizationManager.getInstance().LoadLanguageV2(Application.systemLanguage.ToString().ToLower());
        GetAllMessages();
    }
    private void InitializeRecoveryModeWindow()
    {
        initialScreen.SetActive(false);

        // useRecoveryIxnetor alone decides which of the two recovery panels opens.
        if(useRecoveryIxnetor)
            recoveryScreenIxnetor.SetActive(true);
        else
            recoveryScreen.SetActive(true);     
    }
    /// <summary>
    /// Option 0 is a placeholder, so dropdown option i+1 stands for messages[i].
    /// OnMessageValueChanged depends on that offset of one.
    /// </summary>
    public void GetAllMessages()
    {
        allMessages.ClearOptions();
        List<string> names = new List<string>();

        names.Add("Select a Message");
        for (int i = 0; i < messages.Count; i++)
        {
            names.Add(messages[i].name);
        }
        allMessages.AddOptions(names);
    }
    private void SendOnlineMessage(OnlineMessage _message)
    {
        connectingWindow.SetActive(true);
        GFFOnlineManager.Instance.SendOnlineMessage(_message, _response =>
        {
            connectingWindow.SetActive(false);
            responseWindow.Open(_response, false);
        });
    }

    /// <summary>
    /// Reads messages[selectedMessage], so a valid template must already have been chosen in the
    /// dropdown. For TYPE_GIFT the template must be an OnlineGiftMessageSO, or the cast throws
    /// InvalidCastException.
    /// </summary>
    private OnlineMessage CreateSelectedMessage(string _playersIds)
    {
        OnlineMessage onlineMessage = new OnlineMessage();
        OnlineMessagesSO onlinemessageSO = messages[selectedMessage];
        onlineMessage.isScheduled = false;
        onlineMessage.hasToPushNotifications = onlinemessageSO.hasToPushNotifications;
        onlineMessage.hasToShowAutomatically = onlinemessageSO.hasToShowAuto;
        onlineMessage.titleKey = onlinemessageSO.titleKey;
        onlineMessage.descriptionKey = onlinemessageSO.messageKey;
        onlineMessage.body = onlinemessageSO.GenerateJson();
        onlineMessage.targetPlayerIds = _playersIds;
        onlineMessage.source = onlinemessageSO.sourceKey;
        onlineMessage.messageType = onlinemessageSO.messageType;
        onlineMessage.messageTarget = onlinemessageSO.messageTarget;

        if(onlineMessage.messageType == OnlineMessageType.TYPE_GIFT)
        {
            OnlineGiftMessageSO on = (OnlineGiftMessageSO)onlinemessageSO;
            onlineMessage.chestModelPath = on.chestModelPath;
        }

        // Expiry is the server time plus seven days, while the delivery date is the local UTC
        // clock.
        onlineMessage.dateOfExpiry = TimeManager.Instance.GetServerTime().AddDays(7);
        onlineMessage.deliveryDate = DateTime.UtcNow;



        return onlineMessage;
    }
    /// <summary>
    /// Splits the id on '_' to choose what to fetch. "Pack" has one part and gives offer1. "Pack_2"
    /// has two parts and gives offer2. "Pack_TH_DUMB" has three parts and gives offer1 plus a
    /// statue. Four or more parts fall through to plain offer1. In every case arr[0] is the
    /// collection entry name.
    /// </summary>
    private void GetOffer(string _id, Action<ChestReward.ChestRewardInfo, bool> _callback)
    {
        var arr = _id.Split('_');

        string offerName = arr[0];
        bool isThreeOffers = false;
        int offerIndex = 0;
        if(arr.Length == 2)
        {
            isThreeOffers = true;
            // TryParse leaves offerIndex at 0 on failure. An index outside 1..3 matches no branch
            // below, so the callback gets the fresh ChestRewardInfo with success true.
            bool isSuccesParse = int.TryParse(arr[1], out offerIndex);
        }

        bool isUnlock = false;
        string statueName = string.Empty;
        if (arr.Length == 3)
        {
            isUnlock = true;
            // Rebuilds the statue key from the two parts after the entry name, e.g.
            // "Shop_SS_FEMALE" gives "SS_FEMALE".
            statueName = $"{arr[1]}_{arr[2]}";
        }
        
        ChestReward.ChestRewardInfo offer = new ChestReward.ChestRewardInfo();
        bool succes = false;

        // The lookup result comes back in this callback. offer and succes are captured locals that
        // are filled in here and then handed to _callback.
        GFFOnlineManager.Instance.GetCollectionEntry(SHOP_OFFERS_COLLECTION_NAME, offerName, (LogEventResponse _response, GameOfferContent _colecction) =>
        {
            if (!_response.HasErrors)
            {
                if (isThreeOffers)
                {
                    if (offerIndex == 1)
                    {
                        offer = _colecction.offer1;
                    }
                    else if (offerIndex == 2)
                    {
                        offer = _colecction.offer2;
                    }
                    else if (offerIndex == 3)
                    {
                        offer = _colecction.offer3;
                    }
                }
                else
                {
                    if (isUnlock)
                    {
                        offer = _colecction.offer1;

                        // The statue is added once to offer1's guaranteeStatues at rarity R4. Its
                        // path comes from the switch over the three known keys.
                        ChestReward.ItemOrLootTable statue = new ChestReward.ItemOrLootTable
                        {
                            quantityOrRolls = 1,
                            rarity = Rarity.R4
                        };

                        switch (statueName)
                        {
                            case "SS_FEMALE":
                            {
                                statue.itemOrPath = "Statues/Fighter_Statue_SS_Female";
                                break;
                            }

                            case "TH_DUMB":
                            {
                                statue.itemOrPath = "Statues/Fighter_Statue_TH_Dumb";
                                break;
                            }

                            case "TH_FEMALE":
                            {
                                statue.itemOrPath = "Statues/Fighter_Statue_TH_Female";
                                break;
                            }

                            // An unknown statue name reports failure without adding the statue
                            // entry to the offer.
                            default:
                            {
                                _callback?.Invoke(new ChestReward.ChestRewardInfo(), false);
                                return;
                            }
                        }

                        offer.guaranteeStatues.Add(statue);
                    }
                    else
                    {
                        offer = _colecction.offer1;
                    }
                }
                succes = true;
            }
            else
            {
                succes = false;
                // On a failed lookup the response window shows the error, and the callback still
                // runs with the empty offer and false.
                responseWindow.Open(_response, false);
            }

            if (_callback != null)
            {
                _callback(offer, succes);
            }
        });
    }
    /// <summary>
    /// Builds a temporary gift template with no gifts and only the fetched chest reward, so that
    /// GenerateJson produces the body. The target is always individual with the "Gift_Chest" model.
    /// targetPlayerIds is left for the caller to set.
    /// </summary>
    private OnlineMessage CreateGiftMessage(ChestReward.ChestRewardInfo _offer)
    {
        OnlineMessage onlineMessage = new OnlineMessage();
        OnlineGiftMessageSO onlineMessageSO = new OnlineGiftMessageSO();
        onlineMessageSO.gifts = new OnlineGiftMessageSO.OnlineGiftMessageBase[] { };
        onlineMessageSO.chestReward = _offer;
        onlineMessageSO.hasToShowAuto = offerMessageShow;
        onlineMessageSO.messageKey = offerMessageKey;
        onlineMessageSO.titleKey = offerMessageTitleKey;
        onlineMessageSO.sourceKey = offerMessageSourceKey;
        onlineMessageSO.hasToPushNotifications = offerMessagePush;
        onlineMessageSO.messageType = OnlineMessageType.TYPE_GIFT;
        onlineMessageSO.messageTarget = OnlineMessageTarget.TARGET_INDIVIDUAL;
        onlineMessageSO.chestModelPath = "Gift_Chest";

        onlineMessage.isScheduled = false;
        onlineMessage.hasToPushNotifications = onlineMessageSO.hasToPushNotifications;
        onlineMessage.hasToShowAutomatically = onlineMessageSO.hasToShowAuto;
        onlineMessage.titleKey = onlineMessageSO.titleKey;
        onlineMessage.descriptionKey = onlineMessageSO.messageKey;
        onlineMessage.body = onlineMessageSO.GenerateJson();
        onlineMessage.source = onlineMessageSO.sourceKey;
        onlineMessage.messageType = onlineMessageSO.messageType;
        onlineMessage.messageTarget = onlineMessageSO.messageTarget;
        onlineMessage.chestModelPath = onlineMessageSO.chestModelPath;
        onlineMessage.dateOfExpiry = TimeManager.Instance.GetServerTime().AddDays(7);
        onlineMessage.deliveryDate = DateTime.UtcNow;

        return onlineMessage;
    }

    /// <summary>
    /// Sets recoveryMode before the initial screen opens, because the login callbacks read it to
    /// choose the next window.
    /// </summary>
    private void OnMessagesBtnClicked(GameObject _source)
    {
        messagesOrRecoveryScreen.SetActive(false);
        recoveryMode = false;
        initialScreen.SetActive(true);
    }

    private void OnClickRecoveryBtnClicked(GameObject _source)
    {
        messagesOrRecoveryScreen.SetActive(false);
        recoveryMode = true;
        initialScreen.SetActive(true);
    }

    private void OnClickSendMessage(GameObject _source)
    {
        SendOnlineMessage(CreateSelectedMessage(playerIds.text));
    }

    /// <summary>
    /// Uses the admin's own id for whichever backend previewMode says was last chosen by a login
    /// click, the toggle or CallLogin.
    /// </summary>
    private void OnClickSendMessageToMyself(GameObject _source)
    {
        string id = string.Empty;
        if (previewMode)
        {
            id = myIDPreview;
        }
        else
        {
            id = myIDLive;
        }
        SendOnlineMessage(CreateSelectedMessage(id));
    }

    /// <summary>
    /// Sends only when GetOffer succeeds. The message goes to whatever is typed in playerIds.
    /// </summary>
    private void OnClickSendOffer(GameObject _source)
    {
        GetOffer(messageOfferId.text, (ChestReward.ChestRewardInfo offerContent, bool succes) =>
        {
            if (succes)
            {
                var message = CreateGiftMessage(offerContent);
                message.targetPlayerIds = playerIds.text;
                SendOnlineMessage(message);
            }
        });
    }

    /// <summary>
    /// Same as OnClickSendOffer, except the target is the admin's own preview or live id, picked by
    /// previewMode.
    /// </summary>
    private void OnClickSednOfferToMyself(GameObject _source)
    {
        GetOffer(messageOfferId.text, (ChestReward.ChestRewardInfo offerContent, bool succes) =>
        {
            if (succes)
            {
                var message = CreateGiftMessage(offerContent);
                string id = string.Empty;
                if (previewMode)
                {
                    id = myIDPreview;
                }
                else
                {
                    id = myIDLive;
                }
                message.targetPlayerIds = id;
                SendOnlineMessage(message);
            }
        });
    }

    /// <summary>
    /// Sets the toggle to off and previewMode to true before logging in. On failure the error JSON
    /// is written into the error text. On success recoveryMode chooses the messages or recovery
    /// window.
    /// </summary>
    private void OnClickLoginPreview(GameObject _source)
    {
        gameSparksToggle.Initialize(false);
        previewMode = true;
        LoginPreview(obj => {
            if (obj.HasErrors)
            {
                error.SetActive(true);
                error.GetComponent<Text>().text = obj.Errors.JSON;
            }
            else
            {
                if (!recoveryMode)
                {
                    InitializeMessagesWindow();
                }
                else
                {
                    InitializeRecoveryModeWindow();
                }
            }
        });
    }

    /// <summary>
    /// Live counterpart of OnClickLoginPreview: previewMode is false and the toggle is initialized
    /// on.
    /// </summary>
    private void OnClickLoginLive(GameObject _source)
    {
        previewMode = false;
        gameSparksToggle.Initialize(true);
        LoginLive(obj => {
            if (obj.HasErrors)
            {
                error.SetActive(true);
                error.GetComponent<Text>().text = obj.Errors.JSON;
            }
            else
            {
                if (!recoveryMode)
                {
                    InitializeMessagesWindow();
                }
                else
                {
                    InitializeRecoveryModeWindow();
                }
            }
        });
    }

    /// <summary>
    /// Flips the toggle, then reads isOn to log in again against the matching backend: on means
    /// live, off means preview.
    /// </summary>
    private void OnToggleClicked(GameObject _source)
    {
        gameSparksToggle.ToggleOption(!gameSparksToggle.isOn);
        if (gameSparksToggle.isOn)
        {
            OnClickLoginLive(_source);
        }
        else
        {
            OnClickLoginPreview(_source);
        }
    }

    private void OnNewMessageClicked(GameObject _source)
    {
        createMessageWindow.Open(this);
    }

    private void OnDeleteMessageClicked(GameObject _source)
    {

    }

    /// <summary>
    /// Index 0 is the placeholder, so it only hides delete and returns. Otherwise option 3, for
    /// example, selects messages[2]. Clearing the offer-id and player-id texts runs their change
    /// listeners, which switch off offer mode. The send buttons are then hidden and re-shown by
    /// target: TARGET_ALL shows send with no id field, and TARGET_INDIVIDUAL shows the id field and
    /// send-to-myself.
    /// </summary>
    void OnMessageValueChanged(int arg0)
    {
        if (arg0 <= 0)
        {
            deleteMessage.gameObject.SetActive(false);
            return;
        }
        else
        {
            deleteMessage.gameObject.SetActive(true);
        }

        selectedMessage = arg0 - 1;
        messageActivate = true;
        // Changing these texts triggers OnMessageOfferIdValueChange and OnPlayerdIdsValueChange
        // when the value differs, so offerActivate becomes false before the buttons are set below.
        messageOfferId.text = string.Empty;
        playerIds.text = string.Empty;
        OnlineMessagesSO _onlinemessageSO = messages[selectedMessage];
        sendMessageToMyself.gameObject.SetActive(false);
        sendMessage.gameObject.SetActive(false);
        if (_onlinemessageSO.messageTarget == OnlineMessageTarget.TARGET_ALL)
        {
            playerIds.transform.parent.gameObject.SetActive(false);
            sendMessage.gameObject.SetActive(true);
        }
        else if (_onlinemessageSO.messageTarget == OnlineMessageTarget.TARGET_INDIVIDUAL)
        {
            playerIds.transform.parent.gameObject.SetActive(true);
            sendMessageToMyself.gameObject.SetActive(true);
        }
        templateToShowSelectedMessage.Initialize(_onlinemessageSO);
    }

    /// <summary>
    /// An empty id leaves offer mode and hides both offer buttons. A non-empty id enters offer mode
    /// and resets the dropdown to the placeholder, which runs OnMessageValueChanged with 0. It also
    /// clears the player ids and shows that field. sendOffer itself appears only once ids are
    /// typed.
    /// </summary>
    void OnMessageOfferIdValueChange(string _s)
    {
        if(string.IsNullOrEmpty(_s))
        {
            offerActivate = false;
            sendOffer.gameObject.SetActive(false);
            sendOfferTomyself.gameObject.SetActive(false);
        }
        else
        {            
            offerActivate = true;
            sendOfferTomyself.gameObject.SetActive(true);
            sendMessage.gameObject.SetActive(false);
            sendMessageToMyself.gameObject.SetActive(false);
            deleteMessage.gameObject.SetActive(false);
            allMessages.value = 0;
            messageActivate = false;
            playerIds.text = string.Empty;
            playerIds.transform.parent.gameObject.SetActive(true);
            templateToShowSelectedMessage.gameObject.SetActive(false);
        }                
    }

    /// <summary>
    /// For whichever mode flag is set, an empty id field shows the send-to-myself button, and typed
    /// ids show the send-to-list button. With neither flag set, typing changes nothing.
    /// </summary>
    void OnPlayerdIdsValueChange(string _s)
    {
        if(string.IsNullOrEmpty(_s))
        {
            if(messageActivate)
            {
                sendMessage.gameObject.SetActive(false);
                sendMessageToMyself.gameObject.SetActive(true);
            }
            
            if (offerActivate)
            {
                sendOffer.gameObject.SetActive(false);
                sendOfferTomyself.gameObject.SetActive(true);
            }
        }
        else
        {
            if (messageActivate)
            {
                sendMessage.gameObject.SetActive(true);
                sendMessageToMyself.gameObject.SetActive(false);
            }
            
            if (offerActivate)
            {
                sendOffer.gameObject.SetActive(true);
                sendOfferTomyself.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Returns to the chooser screen. recoveryMode, previewMode and the login session are left as
    /// they are.
    /// </summary>
    public void OnBackButtonClicked()
    {
        messagesScreen.SetActive(false);
        recoveryScreenIxnetor.SetActive(false);
        recoveryScreen.SetActive(false);
        messagesOrRecoveryScreen.SetActive(true);
    }

    /// <summary>
    /// Logs in for callers outside this menu. It sets previewMode and reports true when the
    /// authentication response has no errors. The toggle and the windows are left unchanged, and
    /// callback is not called if Init fails.
    /// </summary>
    public void CallLogin(bool isPreview, Action<bool> callback)
    {
        previewMode = isPreview;
        if(isPreview)
        {
            LoginPreview(response =>
            {
                if(callback != null)
                {
                    callback(!response.HasErrors);
                }                
            });
        }
        else
        {
            LoginLive(response =>
            {
                if (callback != null)
                {
                    callback(!response.HasErrors);
                }
            });
        }
    }
}
