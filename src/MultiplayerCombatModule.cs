/*
 * Runs the multiplayer side of a combat: it watches connection loss, app backgrounding and combat
 * start, and ends the combat when the player has been offline or away too long. Initialize must
 * run first, because it takes the match as a MultiplayerEvent and may subscribe to the combat
 * exit. When the enemy is human and the event asks for it, a brief shield is added on the enemy's
 * id, and it is taken away again on a matching exit. Offline time is counted per frame in Update,
 * while away time is measured with server time across an application pause.
 */
using UnityEngine;
using System;
using static FSM;


public class MultiplayerCombatModule : CombatModule
{
    /// <summary>
    /// Threshold in seconds between pausing and resuming the app; at or past it the combat ends
    /// with TIME_OUT.
    /// </summary>
    public float awayTimeToQuitPlayerAutomatically;
    public CombatManager combatManager;
    public DateTime dateTameWhenBackgound;
    public bool isOffline;
    private bool m_combatStarted;
    public MultiplayerEvent multiplayerEvent;

    /// <summary>
    /// Seconds of offline time before Update ends the combat with CONNECTION_LOST.
    /// </summary>
    static float MAX_TIME_OFFLINE = 5f;

    float offlineTimeCounter = 0f;


    /// <summary>
    /// The connection events are static, so they are removed in OnDestroy to stop them holding this
    /// destroyed module.
    /// </summary>
    void Awake()
    {
        InternetConnectionChecker.OnInternetConnectionLost += InternetConnectionChecker_OnInternetConnectionLost;
        InternetConnectionChecker.OnInternetConnectionFound += InternetConnectionChecker_OnInternetConnectionFound;

        CombatManager.Instance.GetCombatHud().placeFightersState.toCombatButton.OnClickEvent += ToCombatButton_OnClickEvent;
    }

    void OnDestroy()
    {
        InternetConnectionChecker.OnInternetConnectionLost -= InternetConnectionChecker_OnInternetConnectionLost;
        InternetConnectionChecker.OnInternetConnectionFound -= InternetConnectionChecker_OnInternetConnectionFound;

        if (CombatManager.Instance != null)
        {
            CombatManager.Instance.GetCombatHud().placeFightersState.toCombatButton.OnClickEvent -= ToCombatButton_OnClickEvent;
        }
    }

    /// <summary>
    /// The OnExit handler is only added in Initialize, and only when the brief shield was added.
    /// </summary>
    void OnDisable()
    {
        if (CombatManager.Instance != null)
        {
            CombatManager.Instance.OnExit -= CombatManager_Instance_OnExit;
        }
    }

    void Update()
    {
        if (isOffline == true)
        {
            offlineTimeCounter += Time.deltaTime;

            // For example, at 60 frames a second the counter reaches 5 seconds after about 300
            // frames, if still offline and InCombat holds.
            if (offlineTimeCounter >= MAX_TIME_OFFLINE && InCombat() == true)
            {
                combatManager.Exit(CombatManager.EXIT_REASON.CONNECTION_LOST);
            }
        }
    }

    public override void Initialize(CombatManager _combatManager)
    {
        base.Initialize(_combatManager);

        // Will be null if the match is not a MultiplayerEvent, and the next line reads it without
        // a check.
        multiplayerEvent = _combatManager.BaseMatch as MultiplayerEvent;

        if ((CombatManager.Instance.MatchSnapshot.enemyInfo.isHuman == true) && (multiplayerEvent.briefShieldWhenEnemyPreviewed == true))
        {
            GFFOnlineManager.Instance.AddBriefShield(CombatManager.Instance.MatchSnapshot.enemyInfo.id, null);

            CombatManager.Instance.OnExit += CombatManager_Instance_OnExit;
        }
    }

    void CombatManager_Instance_OnExit(CombatManager.EXIT_REASON _reason)
    {
        // Only a default exit reason or FIND_NEXT removes the shield on the previewed enemy.
        if ((_reason == default(CombatManager.EXIT_REASON)) || (_reason == CombatManager.EXIT_REASON.FIND_NEXT))
        {
            if (CombatManager.Instance.MatchSnapshot.enemyInfo.isHuman == true)
            {
                if (multiplayerEvent.briefShieldWhenEnemyPreviewed == true)
                {
                    GFFOnlineManager.Instance.SubtractShield(CombatManager.Instance.MatchSnapshot.enemyInfo.id, -1f, null);
                }
            }
        }
    }

    void InternetConnectionChecker_OnInternetConnectionLost()
    {
        isOffline = true;
        offlineTimeCounter = 0f;
    }

    void InternetConnectionChecker_OnInternetConnectionFound()
    {
        isOffline = false;
        offlineTimeCounter = 0f;
    }

    /// <summary>
    /// Only measured once the combat button has started combat; server time is read on both pause
    /// and resume, so the gap is measured in server time.
    /// </summary>
    void OnApplicationPause(bool _paused)
    {
        if (m_combatStarted == true)
        {
            if (_paused == true)
            {
                dateTameWhenBackgound = TimeManager.Instance.GetServerTime();
            }
            else
            {
                TimeSpan _diffTime = (TimeManager.Instance.GetServerTime() - dateTameWhenBackgound);

                if (((float)_diffTime.TotalSeconds >= awayTimeToQuitPlayerAutomatically) && (InCombat() == true))
                {
                    combatManager.Exit(CombatManager.EXIT_REASON.TIME_OUT);

                    // After a time-out, later connection losses no longer set isOffline for this
                    // module.
                    InternetConnectionChecker.OnInternetConnectionLost -= InternetConnectionChecker_OnInternetConnectionLost;

                    GameFSM.gameData.SetMultiplayerTimeOut(1);
                }
            }
        }
    }

    void ToCombatButton_OnClickEvent(GameObject _source)
    {
        if ((CombatManager.Instance.CanStartCombat() == true))
        {
            dateTameWhenBackgound = TimeManager.Instance.GetServerTime();

            m_combatStarted = true;
        }
    }

    /// <summary>
    /// True only while the combat FSM's current state is its idleState.
    /// </summary>
    public bool InCombat()
    {
        return CombatManager.Instance.Fsm.GetCurrentState() == CombatManager.Instance.idleState;
    }
}
