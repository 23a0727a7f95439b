/*
 * Picks an opponent for a clan war capture point attack and starts a multiplayer combat.
 * LaunchClanWarMatchmaking first checks the war state; debug and developer-menu builds also allow
 * the preview state. It then loads the multiplayer event into a shared field, sets a running flag
 * and starts the coroutine. The coroutine searches the server for enemy players only when the
 * point's score is negative. It picks the first result not fought within the event's cooldown and
 * always ends by entering combat, passing a null enemy id when nothing is found. The running flag
 * is cleared once the FSM reaches the combat or city state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class ClanWarEnemyMatchmaking : MonoBehaviour
{
    public void LaunchClanWarMatchmaking(ClanWarsCapturePoint _clanWarCapturePoint)
    {
        // Blocks a second launch while one is pending; the flag is only reset by the state-change
        // handler below.
        if (matchmakingRunning == true)
            return;

        bool showOtherClansEnemies;

        if (Debug.isDebugBuild || DeveloperMenu.DeveloperMenuEnabled)
        {
            showOtherClansEnemies = ClanWarsManager.Instance.ClanWarState == ClanWarState.InWar || ClanWarsManager.Instance.ClanWarState == ClanWarState.InPreview;
        }
        else
        {
            showOtherClansEnemies = ClanWarsManager.Instance.ClanWarState == ClanWarState.InWar;
        }

        string teamId = null;
        bool showOtherClanEnemies = false;
        if (showOtherClansEnemies)
        {
            showOtherClanEnemies = _clanWarCapturePoint.Score < 0;
            teamId = ClanWarsManager.Instance.MyTeam.teamId;

            multiplayerEvent = ClanWarsManager.Instance.LoadClanWarsMultiplayerEvent();
            matchmakingRunning = true;
            GameFSM.Instance.fsm.OnStateChange += GameFSM_Instance_fsm_OnStateChange;

            StartCoroutine(LaunchClanWarMatchmaking(teamId, showOtherClanEnemies));
        }
    }

    private void GameFSM_Instance_fsm_OnStateChange(FSM.FSMState _oldState, FSM.FSMState _newState)
    {
        if (_newState == GameFSM.Instance.combatState || _newState == GameFSM.Instance.cityState)
        {
            // The handler removes itself, so each launch subscribes and unsubscribes exactly once.
            GameFSM.Instance.fsm.OnStateChange -= GameFSM_Instance_fsm_OnStateChange;
            matchmakingRunning = false;
        }
    }

    private IEnumerator LaunchClanWarMatchmaking(string _teamId, bool _showOtherClanEnemies)
    {
        string enemyPLayerId = null;

        if (_showOtherClanEnemies == true)
        {
            bool requestEnded = false;
            bool requestSucceded = false;
            List<ClanWarDetails.WarPlayer> enemyPlayers = null;

            // Server time is captured before the request so the cooldown clearing and checks below
            // use the same instant.
            DateTime serverTime = TimeManager.Instance.GetServerTime();

            int playerScore = multiplayerEvent.GetTotalPower(MatchDifficulties.NONE);
            // The minimum power sent to the search is 20% of the player's, rounded, e.g. 1000
            // gives 200.
            int minValue = Mathf.RoundToInt(playerScore * 0.2f);

            GFFOnlineManager.Instance.ClanWarsFindEnemyPlayers(_teamId, playerScore, minValue, (List<ClanWarDetails.WarPlayer> _enemyPlayers, bool _success)
                =>
            {
                requestEnded = true;

                // A successful response with an empty list is treated as a failure, leaving
                // enemyPlayers null.
                if (_success == true && _enemyPlayers.Count > 0)
                {
                    requestSucceded = _success;
                    enemyPlayers = _enemyPlayers;
                }
            });

            // Polls once per frame until the callback has run; the loop has no timeout.
            while (requestEnded == false)
                yield return new WaitForEndOfFrame();

            if (requestSucceded == true)
            {
                GameData gameData = GameFSM.gameData;
                string multiplayerEventName = multiplayerEvent.GetName();

                gameData.ClearLastFights(multiplayerEventName, multiplayerEvent.secondsToAttackSamePlayer, serverTime);
                for (int i = 0; i < enemyPlayers.Count; i++)
                {
                    ClanWarDetails.WarPlayer enemyPlayer = enemyPlayers[i];
                    TimeSpan lastFight = gameData.CheckLastFight(multiplayerEventName, enemyPlayer.id, serverTime);

                    // A player is eligible only if the last fight is strictly longer ago than the
                    // cooldown, e.g. with 3600 seconds a fight 1800 seconds ago is skipped.
                    bool canAttackPlayer = lastFight.TotalSeconds > multiplayerEvent.secondsToAttackSamePlayer;

                    if (canAttackPlayer)
                    {
                        enemyPLayerId = enemyPlayer.id;
                        break;
                    }
                }
            }
        }

        // Reached on every path, including a failed search, in which case enemyPLayerId is still
        // null.
        GameFSM.Instance.GoToMultiplayerCombat(multiplayerEvent, MatchDifficulties.NORMAL, enemyPLayerId, null, true);
    }
}
