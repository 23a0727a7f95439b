// Stand-in for Unity Analytics: Analytics; custom events are only logged.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Debug.Log("Analytics stand-in: " + customEventName);
        }
    }
}
