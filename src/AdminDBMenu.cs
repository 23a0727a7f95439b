using GameSparks.Api.Responses;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// -----------------------------------
public partial class AdminDBMenu: MonoBehaviour
{
    /// -----------------------------------
    private void Awake()
    {
        fillDB.onClick.AddListener(delegate {
        });

        AdminDBMenuEnabled = true;

        multiplayerEvents = MultiplayerEvent.LoadAllEvents();
        if (multiplayerEvents != null)
        {
            // Dropdown option order matches the multiplayerEvents array order.
            string[] eventNames = Array.ConvertAll(multiplayerEvents, input => input.name);
            multiplayerEventDropdown.ClearOptions();
            multiplayerEventDropdown.AddOptions(new List<string> (eventNames));

            multiplayerEventDropdown.onValueChanged.AddListener((int arg0) => {
                UpdateEventInfo();
            });
        }

        matchmakingButton.onClick.AddListener(delegate {
            Matchmaking();
        });

        matchmakingAndPlayButton.onClick.AddListener(delegate {
            MatchmakingAndPLay();
        });

        // Runs even when no events loaded, because GetCurrentEvent always loads the league event
        // by name instead of reading the dropdown.
        UpdateEventInfo();

        closeButton.onClick.AddListener(delegate {
            Close();
        });

        retrieveMatchResults.onClick.AddListener(delegate {
            RetrieveMatchResults();
        });

        logoutButton.onClick.AddListener(delegate
        {
            Logout();
        });

        disconnectFromFacebook.onClick.AddListener(delegate
        {
            DisconnectFromFacebook();
        });

        // Refreshes the shown player id whenever a scene finishes initializing; OnDestroy removes
        // this handler so the static event keeps no reference to a destroyed menu.
        GameFSM.SceneInitialized += OnSceneInitialized;

        attackToPlayerButton.onClick.AddListener(delegate {
            if (!string.IsNullOrEmpty(attackToPlayerId.text))
            {
                // Prepares GameFSM before leaving the menu scene for combat.
                DeveloperMenu.instance.ConfigureGameFSMBeforeExitting();

                string id = attackToPlayerId.text;

                // The combat starts only after the online lookup returns a non-empty game data id;
                // with an unknown id, nothing happens.
                GFFOnlineManager.Instance.GetPlayerFilesId(id, delegate (string _gameDataId, string _taskManagerId)
                {
                    if (!string.IsNullOrEmpty(_gameDataId))
                    {
                        GameFSM.Instance.GoToMultiplayerCombat(GetCurrentEvent(), MatchDifficulties.NONE, id, _gameDataId, true);
                    }
                });
            }
        });

        if (unlinkAccount != null)
        {
            // Unlinking is enabled only when the account is currently linked; after unlinking, the
            // game restarts.
            unlinkAccount.interactable = GFFOnlineManager.Instance.LinkedAccount;

            unlinkAccount.onClick.AddListener(delegate {
                GFFOnlineManager.Instance.UnlinkAccount();
                GameFSM.Instance.RestartGame(null);
            });
        }
    }

    /// -----------------------------------
    public static bool AdminDBMenuEnabled { get; private set; }

    /// -----------------------------------
    private void OnDestroy()
    {
        GameFSM.SceneInitialized -= OnSceneInitialized;
    }

    //-------------------------------------
    private void OnSceneInitialized(UserInfo _userInfo)
    {
        playerIdInputField.text = _userInfo.GetUserId(false);
        playerIdInputField.textComponent.ArabicFix();
    }

    /// -----------------------------------
    public void Open()
    {
        gameObject.SetActive(true);

        if (multiplayerEvents != null)
        {
            multiplayerEventDropdown.onValueChanged.RemoveAllListeners();
            multiplayerEventDropdown.onValueChanged.AddListener((int arg0) => {
                UpdateEventInfo();
            });
        }

        matchmakingButton.onClick.RemoveAllListeners();
        matchmakingButton.onClick.AddListener(delegate {
            Matchmaking();
        });

        matchmakingAndPlayButton.onClick.RemoveAllListeners();
        matchmakingAndPlayButton.onClick.AddListener(delegate {
            MatchmakingAndPLay();
        });

        playerIdInputField.text = GameFSM.userSaveGame.GetUserInfo().GetUserId(false);

        playerIdInputField.textComponent.ArabicFix();
    }

    /// -----------------------------------
    private void Close()
    {
        // Close removes these listeners; Open adds them again when the menu is reopened.
        multiplayerEventDropdown.onValueChanged.RemoveAllListeners();
        matchmakingButton.onClick.RemoveAllListeners();
        matchmakingAndPlayButton.onClick.RemoveAllListeners();

        gameObject.SetActive(false);
    }

    // UPDATE MULTIPLAYER EVENT INFO
    // ==========================================
    private void UpdateEventInfo()
    {
        MultiplayerEvent currentEvent = GetCurrentEvent();
        // The season is chosen from the user and the current UTC time, so the info text can change
        // between refreshes.
        MultiplayerEvent.SeasonConfig seasonConfig = currentEvent.GetCurrentSeasonConfig(GameFSM.userSaveGame.GetUserInfo(), DateTime.UtcNow);

        string eventInfo;

        // The trap preset name is appended only when the season defines one.
        if (seasonConfig.trapPreset != null)
        {
            eventInfo = string.Format("{0} Leaderboard ID: {1} Season Level: {2} Traps: {3}"
                , currentEvent.GetName(), currentEvent.matchmakingLeaderboard.leaderboardName, seasonConfig.levelName, seasonConfig.trapPreset.name);
        }
        else
        {
            eventInfo = string.Format("{0} Leaderboard ID: {1} Season Level: {2}"
                , currentEvent.GetName(), currentEvent.matchmakingLeaderboard.leaderboardName, seasonConfig.levelName);
        }

        selectedEventInfo.text = eventInfo;

        selectedEventInfo.ArabicFix();

        MultiplayerEventData eventData = GameFSM.gameData.SearchMultiplayerEvent(currentEvent.GetName());
        multiplayerEventDataInfo.Initialize(eventData, currentEvent);

        // Matchmaking stays disabled while local event data is missing or outdated for this user.
        if (eventData == null || eventData.IsOutdated(GameFSM.userSaveGame.GetUserInfo(), currentEvent))
        {
            matchmakingButton.interactable = false;
        } else
        {
            matchmakingButton.interactable = true;
        }
    }

    /// -----------------------------------
    private void Matchmaking()
    {
        // The rows exist only in developer builds (PlayerMatchmakingDeveloperRow is GENERA_DEVELOPER_MODE code).
#if GENERA_DEVELOPER_MODE
        MultiplayerEvent currentEvent = GetCurrentEvent();

        // Clears rows from the previous search and keeps only the template, which is reused for
        // cloning.
        for (int i = 0; i < playerMatchmakingDeveloperRowTemplate.transform.parent.childCount; i++)
        {
            Transform child = playerMatchmakingDeveloperRowTemplate.transform.parent.GetChild(i);
            if (child != playerMatchmakingDeveloperRowTemplate.transform)
            {
                GameObject.Destroy(child.gameObject);
            }
        }

        // Requests up to 20 opponents matched to the player's power and fame on the event's
        // leaderboard.
        GFFOnlineManager.Instance.MatchmakingRetrievePlayerByDifficulty(
            currentEvent.matchmakingLeaderboard.leaderboardName
            , GameFSM.userSaveGame.GetUserInfo().GetPlayerPower(false), GameFSM.userSaveGame.GetUserInfo().GetFame(false), 20, false, false
            , delegate (List <LeaderboardPlayerInfo> _leaderboardPlayerInfo)
            {
                // The template is activated so the clones start active, then hidden again after
                // the loop.
                playerMatchmakingDeveloperRowTemplate.gameObject.SetActive(true);

                foreach (LeaderboardPlayerInfo leaderboardPlayerInfo in _leaderboardPlayerInfo)
                {
                    PlayerMatchmakingDeveloperRow playerMatchmakingDeveloperRow = Instantiate(playerMatchmakingDeveloperRowTemplate);
                    playerMatchmakingDeveloperRow.Initialize(leaderboardPlayerInfo, currentEvent);
                    // Passing false keeps the clone's local layout values under the new parent.
                    playerMatchmakingDeveloperRow.transform.SetParent(playerMatchmakingDeveloperRowTemplate.transform.parent, false);
                }
      
                playerMatchmakingDeveloperRowTemplate.gameObject.SetActive(false);

            });
#endif
    }

    /// -----------------------------------
    private void RetrieveMatchResults()
    {
        GFFOnlineManager.Instance.RetrieveMatchResults(false, delegate (LogEventResponse response, List<MatchResultSummary> matchResultList)
        {
            foreach (MatchResultSummary matchResult in matchResultList)
            {

            }
        });
    }

    /// -----------------------------------
    private void Logout()
    {
        
    }

    /// -----------------------------------
    private void DisconnectFromFacebook()
    {
        GFFOnlineManager.Instance.Logout();
    }


    /// -----------------------------------
    private void MatchmakingAndPLay()
    {
        DeveloperMenu.instance.ConfigureGameFSMBeforeExitting();

        // NORMAL difficulty with null opponent ids leaves opponent choice to the combat flow.
        GameFSM.Instance.GoToMultiplayerCombat(GetCurrentEvent(), MatchDifficulties.NORMAL, null, null, true);
    }

    /// -----------------------------------
    private MultiplayerEvent GetCurrentEvent()
    {
        return MultiplayerEvent.LoadEvent<LeagueEvent>("LeagueEvent");
    }
}
