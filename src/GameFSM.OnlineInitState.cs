/*
 * Runs the online initialization step of the game-flow state machine. Enter clears the Facebook
 * conflict flag, starts Play Games sign-in if the local user is not yet authenticated, may show a
 * sync window, forces an internet check and starts the OnlineInitialization coroutine on the
 * owner. Exit closes any open conflict windows. Interrupt undoes a Facebook login made while a
 * save conflict was being solved, then stops the coroutine.
 */
using System.Collections;
using Facebook.Unity;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SceneManagement;
/// <summary>
/// GameFlow state machine
/// </summary>
public partial class GameFSM: MonoBehaviour
{
    #region Nested types
   
    public partial class OnlineInitForMaintenanceState : CommonInitializationState
    {
    }
    
    /// <summary>
    /// Online init game state
    /// </summary>
    [System.Serializable]
    public partial class OnlineInitState : CommonInitializationState
    {
        /// <summary>
        /// Time to wait for each internet connection retrial.
        /// </summary>
        static readonly float MAX_TIMEOUT = 10.0f;

        /// <summary>
        /// Initialization routine
        /// </summary>
        /// <param name="_parameters"></param>
        public override void Enter(Hashtable _parameters)
        {
            base.Enter(_parameters);

            // Cleared on each entry, so Interrupt disconnects Facebook only if the flag is set
            // again during this visit.
            solvingSaveGameConflictWithFacebook = false;
                        
            // Do not authenticate if we are already authenticated
            if (!Social.localUser.authenticated)
            {
                // Enabling authentication
                PlayGamesPlatform.Activate();

                // The empty callback discards the result, so a failed sign-in does not block the
                // rest of Enter.
                Social.localUser.Authenticate((success) => { });
            }
                    
            OpenSyncWindowIfNeeded();

            if (GFFOnlineManager.Instance != null && GFFOnlineManager.Instance.internetConnectionChecker != null)
            {
                GFFOnlineManager.Instance.internetConnectionChecker.ForceCheck();
            }

            if (myOwner != null)
            {
                // The handle is kept so Interrupt can stop the coroutine. With no owner, no
                // coroutine starts and the counter is not reset.
                onlineInitCoroutine = myOwner.StartCoroutine(OnlineInitialization());

                // Reset so each entry starts its timing from zero.
                timeOutCounter = 0.0f;
            }
        }

        /// <summary>
        /// The state is left
        /// </summary>
        /// <param name="_nextState"></param>
        public override void Exit(FSM.FSMState _nextState)
        {
            base.Exit(_nextState);

            // Without the manager there are no conflict windows to close.
            if (GFFOnlineManager.Instance == null)
            {
                return;
            }

            // Open conflict windows are closed on leaving, so none stays on screen over the next
            // state; as in Enter, the manager is checked for null first.
            if (GFFOnlineManager.Instance.conflictWindow.IsOpened)
            {
                GFFOnlineManager.Instance.conflictWindow.Close(false);
            }
                    
            if (GFFOnlineManager.Instance.socialConflictWindow.IsOpened)
            {
                GFFOnlineManager.Instance.socialConflictWindow.Close(false);
            }
        }
        
        void OpenSyncWindowIfNeeded()
        {
            var sceneName = SceneManager.GetActiveScene().name;

            // The sync window is skipped on the splash scene, during a transition, or in a scene
            // whose name contains "Battle" while combat is in its combat state. For example, any
            // other scene with no transition active opens it with localized texts.
            if (sceneName == "Splash")
            {
                return;
            }
            else if (myOwner.IsTransitionAcitve())
            {
                return;
            }
            else if (sceneName.Contains("Battle") 
                     && CombatManager.Instance != null 
                     && CombatManager.Instance.Fsm.GetCurrentState() == CombatManager.Instance.combatState
                    )
            {
                return;
            }
            
            var title = RebornLocalization.Get("SYNC_WINDOW_TITLE");
            var subtitle = RebornLocalization.Get("SYNC_WINDOW_MSG");
            myOwner.prefabs.syncWindow.Open(title, subtitle);
        }

        /// <summary>
        /// Interrupting routine
        /// </summary>
        public override void Interrupt()
        {
            base.Interrupt();

            if (solvingSaveGameConflictWithFacebook)
            {
                var _fbLoggedIn = false;

                _fbLoggedIn = FB.IsLoggedIn;
                        
                // Disconnects only when Facebook reports a login and the manager's login type is
                // Facebook.
                if (_fbLoggedIn && GFFOnlineManager.Instance.LoginType == LoginTypeEnum.Facebook)
                {
                    myOwner.DisconnectFromFacebook(false);
                }
            }
                        
            // Null when Enter ran without an owner.
            if (onlineInitCoroutine != null)
            {
                myOwner.StopCoroutine(onlineInitCoroutine);
            }
        }
    }
    #endregion
}
