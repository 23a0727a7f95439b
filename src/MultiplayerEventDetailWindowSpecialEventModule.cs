/*
 * Fills a special multiplayer event's detail panel with win, loss and score counts from the saved
 * event data, a played/limit progress text and bar, and a countdown that depends on the event's
 * phase. Initialize reads the server time once and picks the preview, release or ended state. Each
 * state sets the eventState key, and preview and release start a once-per-second repeating update
 * through InvokeRepeating, which finds the method by its name string. Each tick refreshes
 * serverTime. When the start countdown runs out, it switches to the release state, and when the
 * end countdown runs out, the ended state hides the timer. Close cancels the repeating calls by
 * name.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Reborn.TaskManaging;

public partial class MultiplayerEventDetailWindowSpecialEventModule : MultiplayerEventDetailWindowModuleBase
{
    private static readonly string PREVIEW_KEY  = "MULTIPLAYER_SPECIAL_EVENT_PREVIEW_TIMER_STATE";
    private static readonly string RELEASED_KEY = "MULTIPLAYER_SPECIAL_EVENT_RELEASE_TIMER_STATE";
    private static readonly string ENDED_KEY    = "MULTIPLAYER_SPECIAL_EVENT_ENDED_TIMER_STATE";

    public override void Initialize(MultiplayerEvent _event, LeagueEvent _leagueEvent, MultiplayerEventDetailWindow _window)
    {
        base.Initialize(_event, _leagueEvent, _window);

        int winsCount = 0;
        int lostCount = 0;
        int score = 0;

        // The cached server time is used by the state setup below, and the update methods
        // overwrite it on each tick.
        this.serverTime = (DateTime?) TimeManager.Instance.GetServerTime();

        this.multiplayerEvent = _event;
        // If no saved data matches the event name, the win, loss and score counts stay at zero.
        this.multiplayerEventData = GameFSM.gameData.SearchMultiplayerEvent(this.multiplayerEvent.GetName());

        if (this.multiplayerEventData != null)
        {
            winsCount  = this.multiplayerEventData.GetWinCount();
            lostCount  = this.multiplayerEventData.GetLostCount();
            score      = this.multiplayerEventData.GetScore1(true);
        }

        int combatsLimit         = _event.combatsLimit;
        // For example, 3 wins and 2 losses give 5 combats played, shown as "5/10" when the limit
        // is 10.
        int combatsPlayed        = winsCount + lostCount;

        // Preview takes priority, and outside preview a positive HasEnded result selects the ended
        // state.
        if (!_event.IsInPreview(this.serverTime))
        {
            if (_event.HasEnded(this.serverTime) > 0)
            {
                this.EndedState();
            }
            else
            {
                this.ReleaseState();
            }
        }
        else
        {
            this.PreviewState();
        }

        this.winsValue  .text = winsCount .ToString();
        this.lossesValue.text = lostCount .ToString();
        this.scoreValue .text = score     .ToString();

        this.progressValue.text = combatsPlayed + "/" + combatsLimit;
        this.bar          .Initialize(combatsPlayed, combatsLimit);
    }

    public override void Close()
    {
        base.Close();
        // These strings must match the method names exactly, because Unity cancels invocations by
        // name.
        base.CancelInvoke("SetTimeRemainig");
        base.CancelInvoke("SetTimeForStart");
        base.CancelInvoke("UpdateTimeRemaining");
        base.CancelInvoke("UpdateTimeForStart");
    }
    
    #region Times Handle Key State
    #region Setup
    public void PreviewState()
    {
        this.SetTimeForStart();
        this.eventState.SetKey(PREVIEW_KEY);
    }

    public void ReleaseState()
    {
        // The countdown is set up once; it then ticks immediately and once every second.
        this.SetTimeRemainig();
        this.eventState.SetKey(RELEASED_KEY);
    }

    public void EndedState()
    {
        this.timerValue.gameObject.SetActive(false);
        this.eventState.SetKey(ENDED_KEY);
    }
    #endregion

    public void SetTimeRemainig()
    {
        DateTime? endDate = this.multiplayerEvent.GetEndDate();

        // The value is null when either date is missing, and then no repeating update starts and
        // the timer text is left unchanged.
        TimeSpan? timeRemainig = (
            endDate.HasValue && this.serverTime.HasValue
        ) 
        ? (TimeSpan?) (endDate.Value - this.serverTime.Value) 
        : null;

        if (timeRemainig != null)
        {
            base.InvokeRepeating("UpdateTimeRemaining", 0f, 1f);
        }
    }

    public void UpdateTimeRemaining()
    {
        this.serverTime = (DateTime?) TimeManager.Instance.GetServerTime();

        DateTime?  endDate       = this.multiplayerEvent.GetEndDate();

        TimeSpan? timeRemainig = (
            endDate.HasValue && this.serverTime.HasValue
        ) 
        ? (TimeSpan?) (endDate.Value - this.serverTime.Value) 
        : null;

        // For example, 90 seconds left gives formatted text for 90, while zero or less switches to
        // the ended state.
        if (timeRemainig.Value.TotalSeconds > 0)
        {
            this.timerValue.text = Task<TaskTypes>.GetSpecialFormatedTime((float) timeRemainig.Value.TotalSeconds);
        }
        else
        {
            this.EndedState();
        }
    }

    public void SetTimeForStart()
    {
        DateTime?  startDate = this.multiplayerEvent.GetStartDate();

        TimeSpan? timeRemainig = (
            startDate.HasValue && this.serverTime.HasValue
        ) 
        ? (TimeSpan?) (startDate.Value - this.serverTime.Value) 
        : null;

        if (timeRemainig != null)
        {
            base.InvokeRepeating("UpdateTimeForStart", 0f, 1f);
        }
    }

    public void UpdateTimeForStart()
    {
        DateTime?  startDate     = this.multiplayerEvent.GetStartDate();
        this.serverTime = (DateTime?) TimeManager.Instance.GetServerTime();
        
        TimeSpan? timeRemainig = (
            startDate.HasValue && this.serverTime.HasValue
        ) 
        ? (TimeSpan?) (startDate.Value - this.serverTime.Value) 
        : null;

        if (timeRemainig.Value.TotalSeconds > 0)
        {
            this.timerValue.text = Task<TaskTypes>.GetSpecialFormatedTime((float) timeRemainig.Value.TotalSeconds);
        }
        else
        {
            // The start countdown is cancelled first so it stops ticking, and ReleaseState then
            // starts its own end countdown.
            base.CancelInvoke("UpdateTimeForStart");
            this.ReleaseState();
        }
  }
    #endregion
}
