/*
 * Coroutine that, once the city is reached, opens the city's automatic popups one at a time in a
 * fixed order, waiting each frame until the current one closes before moving to the next. It stops
 * early if the game is exiting (rechecked between steps), if no CityHud exists, or if a tutorial
 * is active right at the start. A tutorial that is running later only suppresses some popups. Some
 * steps open nothing and just trigger refreshes: online messages and server data.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using Random = UnityEngine.Random;
using GameSparks.RT;
using GameSparks.Api.Messages;
using GameSparks.Api.Responses;
using UnityEngine.SceneManagement;
using System;
using UnityEngine.Rendering;

using TMPro;


public partial class CityManager : MonoBehaviour
{
    /// <summary>
    /// Each check runs after the earlier windows are closed, so the player never sees two of these
    /// popups stacked.
    /// </summary>
    private IEnumerator CheckForWindowsToOpen()
    {
        bool allowOpenWindows = true;

        // To avoid to show windows if a tutorial is about to been shown.
        yield return new WaitForEndOfFrame();
        if (GameFSM.Instance.IsTutorialActive())
            yield break;

        if (GameFSM.Instance.IsExitting)
            yield break;

        // Any window already on screen, from any source, must close before the sequence starts.
        while (GFFWindow.GetOpenedWindows() > 0)
            yield return new WaitForEndOfFrame();

        if (GameFSM.Instance.IsExitting)
            yield break;

        // Every later step dereferences CityHud.Instance, so without it the sequence cannot run.
        if (CityHud.Instance == null)
            yield break;

        if (Tutorial.Instance != null && Tutorial.Instance.IsSomeTutorialActive())
        {
            allowOpenWindows = false;
        }

        if (allowOpenWindows)
        {
            // && binds tighter than ||, so this reads (ongoing match AND last game killed or quit)
            // OR last multiplayer match timed out.
            if (GameFSM.gameData.ThereIsAnOnGoingMatch() && CrashControl.Instance.lastGameKilledOrQuit || GameFSM.gameData.LastMultiplayerOverTimeOut()) // Close app while multiplayer match without surrender
            {
                // The penalty warning is shown only after HealGladiatorTutorial is completed.
                // Otherwise the stored warning data is reset so it does not stay pending.
                if (GameFSM.gameData.IsTutorialCompleted(typeof(HealGladiatorTutorial)))
                {
                    CityHud.Instance.onGoingMatchWarningWindow.Open(GameFSM.gameData.GetFighterIdsForPenalty(), GameFSM.gameData.GetFamePenalty());
                }
                else
                {
                    CityHud.Instance.onGoingMatchWarningWindow.ResetData();
                }
            }
            else
            {
                CityHud.Instance.onGoingMatchWarningWindow.ResetData();
            }

        }

        // If the warning was not opened, this loop exits at once.
        while (CityHud.Instance.onGoingMatchWarningWindow.IsOpened)
            yield return new WaitForEndOfFrame();


        if (GameFSM.Instance.IsExitting)
            yield break;

        // Ask about sending notifications utility
        if (GFFWindow.GetOpenedWindows() == 0 && !GameFSM.userSaveGame.hasBeenAskedAboutNotifications)
        {
            yield return new WaitForSeconds(0.5f);
            // The flag is set right after asking, so this prompt appears at most once per save
            // game. The prompt is skipped if any window is open.
            LocalNotificationsManager.Instance.AskToEnableNotifications();
            GameFSM.userSaveGame.hasBeenAskedAboutNotifications = true;
        }
        // Waits on the shared yes/no window, whatever opened it, before the next step.
        while (CityHud.Instance.yesNoWindow.IsOpened)
            yield return new WaitForEndOfFrame();

        if (GameFSM.Instance.IsExitting)
            yield break;

        bool somePendingFighterToHire = GameFSM.gameData.ThereIsAPendingFighterToHire();
        // At most one pending hire is presented per run.
        if (somePendingFighterToHire && !CityHud.Instance.gladiatorPresentationWindow.IsOpened)
        {
            yield return new WaitForEndOfFrame();

            CityHud.Instance.OpenGladiatorPresentationWindow(GameFSM.gameData.GetPendingFighterToHire(), false, null, true, false, false);
        }

        while (CityHud.Instance.gladiatorPresentationWindow.IsOpened)
            yield return new WaitForEndOfFrame();

        if (GameFSM.Instance.IsExitting)
            yield break;

        // Only the first entry the enumeration yields is handled in a run. Remaining fighters with
        // pending skills wait for a later run.
        if (!CityHud.Instance.FighterWindow.IsOpened && GameFSM.gameData.pendingSkillsToSelect.Count > 0)
        {
            yield return new WaitForEndOfFrame();

            string fighterUid = string.Empty;
            foreach (KeyValuePair<string, string[]> entry in GameFSM.gameData.pendingSkillsToSelect)
            {
                fighterUid = entry.Key;
                break;
            }
            AbstractEntity cityEntity = CityManager.Instance.GetEntity(fighterUid);
            if (cityEntity != null) // If it's null is because gladiator was sold or if is mandatory tutorial. Nothing to do in either case.
            {
                CityFighter cityFighter = cityEntity.GetComponent<CityFighter>();
                CityHud.Instance.FighterWindow.OpenPromoteFighter(cityFighter, false, null, false, "AutoOpen for Pending Skills");
            }
            else
            {
                // Dropping the entry keeps an unreachable fighter from being retried on every run.
                GameFSM.gameData.RemovePendingSkills(fighterUid);
            }
        }

        while (CityHud.Instance.FighterWindow.IsOpened)
            yield return new WaitForEndOfFrame();

        if (GameFSM.Instance.IsExitting)
            yield break;

        #region Multiplayer Results
        if (!CityHud.Instance.multiplayerResultsWindow.IsOpened)
        {
            bool multiplayerResultsCheckEnded = false;
            Action onMultiplayerResultsEnded = null;
            // Assigned after declaration so the lambda can refer to itself and unsubscribe.
            onMultiplayerResultsEnded = () =>
            {
                // The handler only marks the check finished while the game is not exiting and the
                // FSM is in the city state.
                if (!GameFSM.Instance.IsExitting)
                {
                    if (GameFSM.Instance.fsm.GetCurrentState() != GameFSM.Instance.cityState)
                        return;

                    MultiplayerEventsController.OnNewMultiplayerResultsRequestEnds -= onMultiplayerResultsEnded;
                    multiplayerResultsCheckEnded = true;
                }
            };

            MultiplayerEventsController.OnNewMultiplayerResultsRequestEnds += onMultiplayerResultsEnded;
            MultiplayerEventsController.Instance.ForceCheckForNewMultiplayerResults();
            // Equivalent to "check not finished, or results window open": the coroutine waits for
            // the server check and for any window it opened.
            while (!multiplayerResultsCheckEnded || (multiplayerResultsCheckEnded && CityHud.Instance.multiplayerResultsWindow.IsOpened))
            {
                yield return new WaitForEndOfFrame();
            }
            
            if (MultiplayerEventsController.Instance.ThereAreNewMatchResults())
            {
                // This window is not waited on here. The wait for all open windows further down
                // holds back the later popups.
                CityHud.Instance.OpenMultiplayerResultsWindow(true);
            }
        }
        #endregion

        // Shown only while the end of the last clan war has not been notified yet.
        if (ClanWarsManager.Instance != null && !ClanWarsManager.Instance.CheckIfEndWarIsNotificated())
        {
            if (CityHud.Instance != null && !CityHud.Instance.pastClanWarInfoWindow.IsOpened)
            {
                CityHud.Instance.pastClanWarInfoWindow.Open(false);
            }

            while (CityHud.Instance.pastClanWarInfoWindow.IsOpened)
            {
                yield return new WaitForEndOfFrame();
            }
        }

        // Skipped while a tutorial runs or the messages window is already open. The check itself
        // opens no window in this method.
        if (!CityHud.Instance.onlineMessageAndSocialWindow.IsOpened && !(Tutorial.Instance != null && Tutorial.Instance.IsSomeTutorialActive()))
        {
            OnlineMessagesController.Instance.ForceCheckForNewOnlineMessages();
        }

        // Avoids starting a refresh while one is still waiting for the server.
        if (MultiplayerManager.Instance != null && !MultiplayerManager.Instance.WaitingForServer)
        {
            MultiplayerManager.Instance.RefreshServerData();
        }

        if (GameFSM.Instance.IsExitting)
            yield break;

        yield return new WaitForSeconds(0.2f);

        int divisionToCheck = CityManager.Instance.CheckDivisionChange();
        int previousDivision = GameFSM.userSaveGame.GetUserInfo().GetDivision();
        bool showDivivisionChange = true;
        if (Tutorial.Instance != null && Tutorial.Instance.IsSomeTutorialActive())
        {
            showDivivisionChange = false;
        }

        // The window receives both divisions even when they are equal.
        if (showDivivisionChange)
            CityHud.Instance.OpenDivisionChangeWindow(divisionToCheck, previousDivision);

        // Waiting happens only on a real change, e.g. 3 vs 4 blocks until the window closes, while
        // 4 vs 4 continues immediately.
        if (divisionToCheck != previousDivision)
        {
            while (CityHud.Instance.divisionChangeWindow.IsOpened)
                yield return new WaitForEndOfFrame();
        }

        if (GameFSM.Instance.IsExitting)
        {
            yield break;
        }

        yield return new WaitForSeconds(0.2f);

        // Catches windows opened above but not waited on, such as multiplayer results or online
        // messages.
        while (GFFWindow.GetOpenedWindows() > 0)
            yield return new WaitForEndOfFrame();

        if (GameFSM.Instance.IsExitting)
            yield break;

        bool showEventStarting = true;
        if (Tutorial.Instance != null && Tutorial.Instance.IsSomeTutorialActive())
            showEventStarting = false;

        if (showEventStarting)
            UpdateNewsWindow.OpenAutomaticallyIfNeeded();

        while (CityHud.Instance.updateNewsWindow.IsOpened)
            yield return new WaitForEndOfFrame();

        if (GameFSM.Instance.IsExitting)
            yield break;


        // Like and rate prompts appear only on an empty screen and when their own CanShow allows.
        // They are polled every 0.1 seconds rather than every frame.
        if (GFFWindow.GetOpenedWindows() == 0 && CityHud.Instance.likeFacebookWindow.CanShow())
        {
            CityHud.Instance.likeFacebookWindow.Open();
        }

        while (CityHud.Instance.likeFacebookWindow.IsOpened)
            yield return new WaitForSeconds(0.1f);

        if (GameFSM.Instance.IsExitting)
            yield break;

        if (GFFWindow.GetOpenedWindows() == 0 && CityHud.Instance.rateWindow.CanShow())
        {
            CityHud.Instance.rateWindow.Open();
        }

        while (CityHud.Instance.rateWindow.IsOpened)
        {
            yield return new WaitForSeconds(0.1f);
        }

        if (GameFSM.Instance.IsExitting)
            yield break;

        SerializableLiveEvent liveEvent = LiveEventManager.Instance.currentEvent;

        // Requires an empty screen, a running live event and the event's private prerequisites.
        // The reason string from the prerequisite check is not used.
        if (GFFWindow.GetOpenedWindows() == 0 && LiveEventManager.Instance.ThereIsALiveEvent() && liveEvent.MeetPrivatePreRequiremenets(out string resaon))
        {
            bool showSinglePlayerEventInfoWindow = true;
            if (Tutorial.Instance != null && Tutorial.Instance.IsSomeTutorialActive())
                showSinglePlayerEventInfoWindow = false;

            if (showSinglePlayerEventInfoWindow)
            {
                LiveEventData eventData = GameFSM.gameData.GetLiveEventData(liveEvent.GetEventDataID());
                // Opens only for an event with no stored data or one flagged as new, and only once
                // a language is loaded, so the window has text to display.
                if (eventData == null || (eventData != null && eventData.isNew)) // First time we saw this event or was recreated
                {
                    if (LocalizationManager.getInstance().hasLanguageLoaded())
                        CityHud.Instance.singlePlayerEventInfoWindow.Open();
                }
            }
        }
    }
}
