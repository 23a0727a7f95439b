// Stand-in for the AppsFlyer SDK (install attribution and analytics): each call is logged; nothing is sent and no conversion data comes back.
using System.Collections.Generic;
using UnityEngine;

public static class AppsFlyer
{
    public static void setIsDebug(bool shouldEnable)
    {
        Log("setIsDebug " + shouldEnable);
    }

    public static void setCustomerUserID(string id)
    {
        Log("setCustomerUserID " + id);
    }

    /// <summary>
    /// devKey is ignored and nothing starts, unlike the real SDK, which starts tracking with this
    /// key, so no install or event reaches AppsFlyer.
    /// </summary>
    public static void init(string devKey)
    {
        Log("init");
    }

    public static void setAppID(string appID)
    {
        Log("setAppID " + appID);
    }

    public static void loadConversionData(string callbackObject)
    {
        Log("loadConversionData " + callbackObject);
    }

    public static void createValidateInAppListener(string aObject, string callbackMethod, string callbackFailedMethod)
    {
        Log("createValidateInAppListener " + aObject);
    }

    public static void setGCMProjectNumber(string googleGCMNumber)
    {
        Log("setGCMProjectNumber " + googleGCMNumber);
    }

    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        List<string> values = new List<string>();
        foreach (KeyValuePair<string, string> pair in eventValues)
            values.Add(pair.Key + "=" + pair.Value);
        Log("trackRichEvent " + eventName + " {" + string.Join(", ", values.ToArray()) + "}");
    }

    private static void Log(string message)
    {
        Debug.Log("AppsFlyer (stand-in): " + message);
    }
}
