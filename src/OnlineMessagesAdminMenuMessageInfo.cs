/*
 * Shows one online message's fields as read-only text and toggles. The panel hides itself at
 * Start, and Initialize shows it and fills it from the given message.
 */
using UnityEngine;

public partial class OnlineMessagesAdminMenuMessageInfo :MonoBehaviour
{
    public UnityEngine.UI.Text title;
    public UnityEngine.UI.Text message;
    public UnityEngine.UI.Text source;
    public UnityEngine.UI.Text type;
    public UnityEngine.UI.Text target;
    public UnityEngine.UI.Toggle push;
    public UnityEngine.UI.Toggle auto;

    public void Start()
    {
        Hide();
    }

    public void Initialize(OnlineMessagesSO _onlineMessage)
    {
        // The panel is activated first, so calling this also shows it.
        gameObject.SetActive(true);

        title.text = _onlineMessage.titleKey;
        message.text = _onlineMessage.messageKey;
        source.text = _onlineMessage.sourceKey;

        // A message type other than these three leaves the previous text in type.
        if (_onlineMessage.messageType == OnlineMessageType.TYPE_INFO)
        {
            type.text = "INFO";
        }
        else if (_onlineMessage.messageType == OnlineMessageType.TYPE_GIFT)
        {
            type.text = "GIFT";
        }
        else if (_onlineMessage.messageType == OnlineMessageType.TYPE_URL)
        {
            type.text = "URL";
        }

        // An unmatched target leaves the previous text in target as well.
        switch (_onlineMessage.messageTarget)
        {
            case OnlineMessageTarget.TARGET_BROADCAST:
                target.text = "BROADCAST";
                break;
            case OnlineMessageTarget.TARGET_INDIVIDUAL:
                target.text = "INDIVIDUAL";
                break;
            case OnlineMessageTarget.TARGET_GROUP:
                target.text = "GROUP";
                break;
            case OnlineMessageTarget.TARGET_CUSTOM:
                target.text = "CUSTOM";
                break;
        }

        push.isOn = _onlineMessage.hasToPushNotifications;
        auto.isOn = _onlineMessage.hasToShowAuto;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
