/*
 * Shows a countdown to the clan tournament's season end from live data, recomputed every frame in
 * Update. When no season end is set, the module hides itself after the first text update.
 */
using System;
using Reborn.TaskManaging;
using UnityEngine;
using UnityEngine.UI;

public partial class MultiplayerEventDetailWindowsClanTournamentTimerModule : MultiplayerEventDetailWindowModuleBase
{
    public override void Initialize(MultiplayerEvent _event, LeagueEvent _leagueEvent, MultiplayerEventDetailWindow _window)
    {
        base.Initialize(_event, _leagueEvent, _window);
        SetTimeRemainig();

        // DateTime.MinValue marks an unset season end. Deactivating the object also stops Update
        // from running.
        if(GameFSM.liveData.seasonEnd == DateTime.MinValue)
            this.gameObject.SetActive(false);
    }

    private void Update()
    {
        SetTimeRemainig();
    }

    public void SetTimeRemainig()
    {
        DateTime seasonEnd = GameFSM.liveData.seasonEnd;
        // The countdown is recomputed against UTC each frame; for example, 3600 seconds left is
        // passed as 3600f.
        currentSeasonTimer.text = Task<TaskTypes>.GetSpecialFormatedTime((float)(seasonEnd - DateTime.UtcNow).TotalSeconds);
    }

    public override void Close()
    {
        base.Close();
        CancelInvoke("SetTimeRemainig");
    }
}
