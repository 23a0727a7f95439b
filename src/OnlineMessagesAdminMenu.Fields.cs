/*
 * Admin scene for online messages. It provides preview and live login buttons, and screens for
 * connecting, errors, messages and data recovery. It also holds controls for sending messages or
 * offers to player ids or to the admin's own id, plus the default keys and flags for offer
 * messages.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class OnlineMessagesAdminMenu : MonoBehaviour
{
    /// <summary>
    /// Name of the shop offers collection, fixed in code rather than set in the scene.
    /// </summary>
    const string SHOP_OFFERS_COLLECTION_NAME = "shopOffers";

    [Header("Login")]
    public RebornButton loginPreview;
    public RebornButton loginLive;
    // Admin account the menu signs in with (set in the scene).
    public string user;
    public string pass;
    // The admin's own player id on each server, for the "to myself" buttons.
    public string myIDPreview;
    public string myIDLive;
    public QualitySettingsConfigurator quality;

    [Header("Screens")]
    public GameObject initialScreen;
    public GameObject connectingWindow;
    public GameObject error;
    public GameObject messagesOrRecoveryScreen;
    public GameObject messagesScreen;
    public GameObject recoveryScreen;
    public GameObject recoveryScreenIxnetor;
    public bool useRecoveryIxnetor;
    public RebornButton messagesBtn;
    public RebornButton recoverySystemBtn;

    [Header("Messages")]
    public List<OnlineMessagesSO> messages = new List<OnlineMessagesSO>();
    public Dropdown allMessages;
    public InputField playerIds;
    public InputField messageOfferId;
    public OffersConfiguratorGamesparksToggle gameSparksToggle;
    public RebornButton sendMessage;
    public RebornButton sendMessageToMyself;
    public RebornButton sendOffer;
    public RebornButton sendOfferTomyself;
    public RebornButton newMessage;
    public RebornButton deleteMessage;
    public OnlineMessageSceneNewMessageWindow createMessageWindow;
    public OnlineMessagesAdminMenuMessageInfo templateToShowSelectedMessage;
    public OfferConfiguratorResponseWindow responseWindow;

    [Header("Offer message")]
    public string offerMessageTitleKey;
    public string offerMessageKey;
    public string offerMessageSourceKey;
    public bool offerMessageShow;
    public bool offerMessagePush;

    /// <summary>
    /// Private runtime state that Unity does not serialise: preview and recovery mode flags, the
    /// selected message index, and two activation flags.
    /// </summary>
    bool previewMode;
    bool recoveryMode;
    int selectedMessage;
    bool messageActivate;
    bool offerActivate;
}
