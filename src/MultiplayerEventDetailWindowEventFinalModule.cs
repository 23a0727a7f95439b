/*
 * Lays out the event-final panel and fills its arena details. When the event has fewer than two
 * seasons for the current user, only the scenario panel is shown, centred on the middle anchor.
 * Otherwise the timer and scenario sit side by side, and the season countdown is refreshed once a
 * second until Close cancels it. The scenario shows the localized arena name, the trap preset
 * number when there is one, and the scene's sprite.
 */
using System;
using Reborn.TaskManaging;
using UnityEngine;
using UnityEngine.UI;
using Reborn;

public partial class MultiplayerEventDetailWindowEventFinalModule : MultiplayerEventDetailWindowModuleBase
{
    public override void Initialize(MultiplayerEvent _event, LeagueEvent _leagueEvent, MultiplayerEventDetailWindow _window)
    {
        base.Initialize(_event, _leagueEvent, _window);

        multiplayerEvent = _event;
        // Below two seasons the countdown is hidden and the scenario panel is moved to the middle
        // anchor.
        if(_event.GetMaxSeasons(GameFSM.userSaveGame.GetUserInfo()) < 2)
        {
            timer.SetActive(false);
            scenario.SetActive(true);
            scenario.transform.SetParent(middleAnchor.transform);
            // SetParent keeps the world position by default, so anchoredPosition is zeroed to
            // place the panel exactly on its new anchor.
            scenario.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,0);
        }
        else
        {
            timer.SetActive(true);
            scenario.SetActive(true);
            scenario.transform.SetParent(rigthAnchor.transform);
            scenario.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,0);

            timer.transform.SetParent(leftAnchor.transform);
            timer.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,0);
            // Runs SetTimeRemainig by name at once and then every second; Close cancels it using
            // the same string, so the name must match the method.
            InvokeRepeating("SetTimeRemainig", 0f, 1f);
        }
        SetSceneario();
    }

    public void SetTimeRemainig()
    {
        DateTime nextEndOfSeason = multiplayerEvent.GetNextEndOfSeason();
        // Seconds left until the next season end, measured in UTC; for example, 90 seconds
        // remaining is passed to the formatter as 90f.
        currentSeasonTimer.text = Task<TaskTypes>.GetSpecialFormatedTime((float)(nextEndOfSeason - DateTime.UtcNow).TotalSeconds);
    }

    public void SetSceneario()
    {
        // The season config is chosen for the current user at the present UTC time.
        MultiplayerEvent.SeasonConfig seasonConfig = multiplayerEvent.GetCurrentSeasonConfig(GameFSM.userSaveGame.GetUserInfo(), DateTime.UtcNow);
        // The upper-cased levelName is used as the localization key.
        string arenaName = RebornLocalization.Get(seasonConfig.levelName.ToUpper());
        // With a trap preset, the label is the arena name followed by the preset number (for
        // example "<name> 3"); otherwise it is the name alone.
        if(seasonConfig.trapPreset != null)
            currentArenaTxt.text = string.Format("{0} {1}", arenaName, seasonConfig.trapPreset.trapPresetNumber);
        else
            currentArenaTxt.text = string.Format("{0}", arenaName);

        currentArenaTxt.ArabicFix();
        ScenesInfo.Scene sceneInfo = ScenesInfo.Instance.GetSceneInfo(seasonConfig.levelName);
        // The sprite is replaced only when the scene is known; otherwise the previous image stays.
        if(sceneInfo != null)
            currentArenaImg.sprite = sceneInfo.sceneSprite;
    }

    public override void Close()
    {
        base.Close();
        CancelInvoke("SetTimeRemainig");
    }
}
