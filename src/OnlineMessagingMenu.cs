using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using System.Linq;
using GameSparks.Api.Messages;
using GameSparks.Api.Responses;

#if GENERA_DEVELOPER_MODE
public partial class OnlineMessagingMenu : MonoBehaviour
{
    public Dropdown messageTypeDropdown;
    public Dropdown messageTargetDropdown;
    public Toggle isScheduledToggle;
    public Toggle hasToPushNotificationsToggle;
    public Toggle hasToShowAutomaticallyToggle;
    public InputField deliveryDate;
    public InputField dateOfExpiry;
    public InputField titleKey;
    public InputField descriptionKey;
    public InputField jsonBody;
    public InputField playerIds;
    public InputField groupId;
    public InputField customTargetQuery;
    public InputField magicWordText;
    public Button sendMessageButton;

    List<string> msgTypesStringList = new List<string>();
    List<string> targetTypesStringList = new List<string>();
    
    private void Start()
    {
        messageTypeDropdown.ClearOptions();
        List<OnlineMessageType> messageTypes = Enum.GetValues(typeof(OnlineMessageType)).Cast<OnlineMessageType>().ToList();
        foreach (OnlineMessageType messageType in messageTypes)
        {
            msgTypesStringList.Add(messageType.ToString());
        }
        messageTypeDropdown.AddOptions(msgTypesStringList);

        messageTargetDropdown.ClearOptions();
        List<OnlineMessageTarget> messageTargets = Enum.GetValues(typeof(OnlineMessageTarget)).Cast<OnlineMessageTarget>().ToList();
        foreach (OnlineMessageTarget messageTarget in messageTargets)
        {
            targetTypesStringList.Add(messageTarget.ToString());
        }
        messageTargetDropdown.AddOptions(targetTypesStringList);

        messageTargetDropdown.onValueChanged.AddListener(ChangeTargetListener);
        isScheduledToggle.onValueChanged.AddListener(ChangeScheduledListener);
        playerIds.gameObject.SetActive(false);

        groupId.gameObject.SetActive(false);
        customTargetQuery.gameObject.SetActive(false);
        isScheduledToggle.isOn = false;
        hasToPushNotificationsToggle.isOn = true;
        hasToShowAutomaticallyToggle.isOn = false;
        RefreshDates();
            
        sendMessageButton.onClick.AddListener(SendMessageButtonListener);
    }

    void RefreshDates()
    {
        DateTime now = DateTime.Now;
        DateTime expiry = now.AddDays(7);
        deliveryDate.text = now.Day + "/" + now.Month + "/" + now.Year + " " + now.Hour + ":" + now.Minute + ":" + now.Second;
        dateOfExpiry.text = expiry.Day + "/" + expiry.Month + "/" + expiry.Year + " " + now.Hour + ":" + now.Minute + ":" + now.Second;
    }

    void ChangeScheduledListener(bool scheduled)
    {
        if (scheduled)
        {
            deliveryDate.ActivateInputField();
            deliveryDate.enabled = true;
        }
        else
        {
            deliveryDate.DeactivateInputField();
            deliveryDate.enabled = false;
        }
    }

    void ChangeTargetListener(int value)
    {
        if (value == 0)
        {
            playerIds.gameObject.SetActive(false);
            groupId.gameObject.SetActive(false);
            customTargetQuery.gameObject.SetActive(false);
            magicWordText.interactable = true;
        }
        else if (value == 1)//group
        {
            playerIds.gameObject.SetActive(false);
            groupId.gameObject.SetActive(true);
            customTargetQuery.gameObject.SetActive(false);
            magicWordText.interactable = false;
        }
        else if (value == 3)
        {
            playerIds.gameObject.SetActive(false);
            groupId.gameObject.SetActive(false);
            customTargetQuery.gameObject.SetActive(true);
            magicWordText.interactable = true;
        }
        else
        {
            playerIds.gameObject.SetActive(true);
            groupId.gameObject.SetActive(false);
            customTargetQuery.gameObject.SetActive(false);
            magicWordText.interactable = false;
        }
    }

    void SendMessageButtonListener()
    {
        OnlineMessage om = new OnlineMessage();
        om.isScheduled = isScheduledToggle.isOn;
        om.hasToPushNotifications = hasToPushNotificationsToggle.isOn;
        om.hasToShowAutomatically = hasToShowAutomaticallyToggle.isOn;
        string[] dateAndTimeDeliveryDate = deliveryDate.text.Split(' ');
        string[] dateAndTimeExpiry = dateOfExpiry.text.Split(' ');
        string[] timeDeliveryDate = dateAndTimeDeliveryDate[1].Split(':');
        string[] timeExpiry = dateAndTimeExpiry[1].Split(':');
        string[] dateDeliveryDate = dateAndTimeDeliveryDate[0].Split('/');
        om.deliveryDate = new DateTime(int.Parse(dateDeliveryDate[2]), int.Parse(dateDeliveryDate[1]), int.Parse(dateDeliveryDate[0]), int.Parse(timeDeliveryDate[0]), int.Parse(timeDeliveryDate[1]), int.Parse(timeDeliveryDate[2]), DateTimeKind.Local).ToUniversalTime();
        string[] dateExpiry = dateAndTimeExpiry[0].Split('/');
        om.dateOfExpiry = new DateTime(int.Parse(dateExpiry[2]), int.Parse(dateExpiry[1]), int.Parse(dateExpiry[0]), int.Parse(timeExpiry[0]), int.Parse(timeExpiry[1]), int.Parse(timeExpiry[2]), DateTimeKind.Local).ToUniversalTime();

        if (om.deliveryDate < DateTime.UtcNow)
        {
            om.deliveryDate = DateTime.UtcNow;

        }
        if (om.dateOfExpiry < DateTime.UtcNow)
        {
            return;
        }
        if (om.dateOfExpiry < om.deliveryDate)
        {
            return;
        }
        om.titleKey = titleKey.text;
        om.descriptionKey = descriptionKey.text;
        om.body = jsonBody.text;
        om.targetPlayerIds = playerIds.text.Replace(Environment.NewLine, string.Empty);
        om.targetGroupId = groupId.text;

        om.customTargetQuery = customTargetQuery.text;
        om.source = "Example Studio Support";
        om.messageType = (OnlineMessageType)Enum.Parse(typeof(OnlineMessageType), msgTypesStringList[messageTypeDropdown.value]);
        om.messageTarget = (OnlineMessageTarget)Enum.Parse(typeof(OnlineMessageTarget), targetTypesStringList[messageTargetDropdown.value]);
        GFFOnlineManager.Instance.SendOnlineMessage(om, (LogEventResponse _response) =>
        {
            if (!isScheduledToggle.isOn)
            {
                RefreshDates();
            }
        });
    }
}
#endif
