/*
 * Reports game state to analytics: it turns the current live event into a status string, names the
 * AppsFlyer milestone events, sends DeltaDNA events and keeps the advertising id. The event names
 * are set once when the type is first used.
 */
using UnityEngine;
using DeltaDNA;
using System.Runtime.CompilerServices;
using Firebase.Messaging;

public partial class EventTracker : MonoBehaviour
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    private string GetLiveEventStatus()
    {
        string liveEventStatus;
        SerializableLiveEvent eventData = LiveEventManager.Instance.currentEvent;
        if (eventData != null)
        {
            // Finished is tested before started, so an event that has both started and ended
            // reports FINISHED, and PREVIEW applies only before the start.
            if (eventData.HasFinished())
                liveEventStatus = "FINISHED";
            else if (eventData.HasStarted())
                liveEventStatus = "LIVE";
            else if (eventData.CanBePreviewed())
                liveEventStatus = "PREVIEW";
            else
                liveEventStatus = "NONE";
        }
        else
        {
            // No current event reports the same NONE as an event that cannot be previewed yet.
            liveEventStatus = "NONE";
        }

        return liveEventStatus;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    static EventTracker()
    {
        APPSFLYER_OPEN_FIST_SILVER_STATUE = "Open_First_Silver_Statue";
        APPSFLYER_FINISH_LEVEL_4 = "Finish_Campaing_Level_4";
        APPSFLYER_FINISH_LEVEL_5 = "Finish_Campaing_Level_5";
        APPSFLYER_FINISH_TUTORIAL = "Finish_Tutorial";
        APPSFLYER_START_GAME = "Start_Game";
        APPSFLYER_FINISH_MULTIPLAYER_TUTORIAL = "Finish_Multiplayer_Tutorial";
        APPSFLYER_FINISH_MERCHANT_TUTORIAL = "Finish_Merchant_Tutorial";
    }

    #region DDNA EVENTS

    public class DDNADesignEvent
    {
        /// <summary>Records the event with the analytics service.</summary>
        public DDNADesignEvent(GameEvent _gameEvent)
        {
            // Recording happens in the constructor, so creating the object sends the event and the
            // object holds nothing afterwards.
            DDNA.Instance.RecordEvent(_gameEvent);
        }
    }
    #endregion

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void OnAdvertisingIdReceived(string _advertisingId, bool _trackingEnabled, string _errorMsg)
    {
        // When tracking is off, the received id and error message are ignored and advertisingId
        // keeps its earlier value.
        if (_trackingEnabled)
        {
            advertisingId = _advertisingId;
        }
    }
}
