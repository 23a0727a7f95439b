/*
 * Holds one backend message with its targeting fields, delivery and expiry dates, text keys, body,
 * extra payload and display and push flags. AutoConsume tells which message types count as
 * consumed with no further player action.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using GameSparks.Core;
using GameSparks.Api.Messages;
using GameSparks.Api.Responses;
using GameSparks.Api.Requests;
using Reborn;
using UnityEngine.Events;
using Cysharp.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class OnlineMessage
{

    public string id;

    public bool isScheduled;

    public bool hasToPushNotifications;

    public bool hasToShowAutomatically;

    public bool actionPerformed;

    public DateTime deliveryDate;

    public DateTime dateOfExpiry;

    public string titleKey;

    public string descriptionKey;

    public string body;

    public string source;

    public string targetPlayerIds;

    public string targetGroupId;

    public string customTargetQuery;

    public OnlineMessageType messageType;

    public OnlineMessageTarget messageTarget;

    public string chestModelPath;

    public object extra;

    public bool seen;

    public bool AutoConsume
    {
        get
        {
            // TYPE_URL, TYPE_INFO and TYPE_CLAN_ACTION give true; every other type gives false.
            switch (messageType)
            {
                case OnlineMessageType.TYPE_URL:
                case OnlineMessageType.TYPE_INFO:
                    return true;
            }
            if (messageType == OnlineMessageType.TYPE_CLAN_ACTION)
            {
                return true;
            }

            return false;
        }
    }
}
