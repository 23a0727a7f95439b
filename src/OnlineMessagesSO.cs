/*
 * The base asset for online messages holds the shared text keys, the push and auto-show flags, and
 * the type and target. Each subclass produces its own payload through GenerateJson.
 */
using UnityEngine;

public abstract class OnlineMessagesSO : ScriptableObject
{
    [Header("<b> Online messages <color=red>Do not set manually</color></b>")][Space][Space]
    public string titleKey;
    public string messageKey;
    public string sourceKey;

    public bool hasToPushNotifications;
    public bool hasToShowAuto;
    public OnlineMessageType messageType;
    public OnlineMessageTarget messageTarget;
    
    public abstract string GenerateJson();
}
