using System;
using UnityEngine;

/// <summary>
/// EventTracker's settings (set on its prefab), the state its pieces keep, and the enums they name.
/// </summary>
public partial class EventTracker : MonoBehaviour
{
    /// <summary>Where resources came from or went to, as the resource events report it.</summary>
    public enum ResourcesEventsTypes
    {
        Alchemist,
        Build,
        City,
        Collect,
        Combat,
        Construction_Cancel,
        FIGHTER_HEALING,
        Gladiator,
        HerculesContinue,
        HerculesEvent,
        Hero,
        INSTA_FINISH_ACTION,
        ITEM_BOUGHT,
        Merchant,
        OnlineCombat,
        Purchase,
        RewardChangeDefense,
        SeasonMerchant,
        Sell,
        SkipBuild,
        SpeedUp,
        WorldMap
    }

    /// <summary>Detail of a resource event, sent as its item id.</summary>
    public static class ResourcesEventsSubTypes
    {
        public const string LevelUp = "LevelUp";
        public const string Training = "Training";
    }

    /// <summary>Names of the analytics events of gladiator actions.</summary>
    public static class DDNAEventNames
    {
        public const string gladiatorLevelUp = "gladiatorLevelUp";
        public const string gladiatorTrain = "gladiatorTrain";
    }

    /// <summary>Step of a tracked process (a tutorial, a purchase...).</summary>
    public enum ProcessStatus
    {
        START,
        OPEN,
        COMPLETE
    }

    private static readonly string APPSFLYER_OPEN_FIST_SILVER_STATUE;
    private static readonly string APPSFLYER_FINISH_LEVEL_4;
    private static readonly string APPSFLYER_FINISH_LEVEL_5;
    private static readonly string APPSFLYER_FINISH_TUTORIAL;
    private static readonly string APPSFLYER_START_GAME;
    private static readonly string APPSFLYER_FINISH_MULTIPLAYER_TUTORIAL;
    private static readonly string APPSFLYER_FINISH_MERCHANT_TUTORIAL;

    public bool logToDDNA;
    public bool logToFacebook;
    public bool logToAppsFlyers;
    public bool showDebugInfo;

    public string DDNADevKey;
    public string DDNALiveKey;
    public string DDNACollectURL;
    public string DDNAEngageURL;
    public string AppsFlyerAndroidDevKey;
    public string AppsFlyerAndroidId;
    public string AppsFlyerGCMIdForUnistall;

    /// <summary>The first combat of the tutorial; it reports no mission start.</summary>
    public BaseMatch firstCombatBaseMatch;
    public HealingTaskProperty healingTaskProperty;

    private bool initialized;
    private UserAnalyticsData analyticsData;
    private string advertisingId;
    private int averageFightersPower;
    private int availableBuildings;
    private int playerMissionCount;
    private DateTime tutorialStepStartedDate = DateTime.Now;
}
