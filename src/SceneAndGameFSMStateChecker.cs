/*
 * Polls once per second whether the active scene's name fits the game state machine's current
 * state, and restarts the game after repeated mismatches. CheckSceneAndFSMState keeps a count of
 * consecutive failures in numberOfErrors, and IsSceneOKWithCurrentState decides each match by a
 * substring of the scene name. Transitional states, bootstrap and maintenance always count as a
 * match, so they never build up errors.
 */
using System.Runtime.CompilerServices;
using static FSM;
using UnityEngine;
using UnityEngine.SceneManagement;

public partial class SceneAndGameFSMStateChecker : MonoBehaviour
{
    private int numberOfErrors;

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Awake()
    {
        base.InvokeRepeating("CheckSceneAndFSMState", 0f, 1f);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void CheckSceneAndFSMState()
    {
        // A single success resets the count. Example: five failed checks raise it to 5, and the
        // sixth call restarts the game without checking again, then starts counting from zero.
        if (this.numberOfErrors < 5)
        {
            if (this.IsSceneOKWithCurrentState(SceneManager.GetActiveScene().name))
            {
                this.numberOfErrors = 0;
                return;
            }
            this.numberOfErrors++;
            if (GameFSM.Instance != null && GameFSM.Instance.fsm != null)
            {
                GameFSM.Instance.fsm.GetCurrentState();
            }
            return;
        }
        string stateName = GameFSM.Instance.fsm.GetCurrentState().GetType().ToString();
        GameFSM.Instance.RestartGame(null);
        this.numberOfErrors = 0;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool IsSceneOKWithCurrentState(string _sceneName)
    {
        // A missing instance or state machine counts as a mismatch, so it adds to the error count.
        if (GameFSM.Instance == null || GameFSM.Instance.fsm == null)
        {
            return false;
        }
        FSMState currentState = GameFSM.Instance.fsm.GetCurrentState();
        if (currentState == GameFSM.Instance.loadingState)
        {
            return true;
        }
        if (GameFSM.Instance.InitBoostrapRunning || GFFOnlineManager.PerformingMaintenance || currentState == GameFSM.Instance.multiplayerCombatHandshakeState || currentState == GameFSM.Instance.restartState)
        {
            return true;
        }
        if (currentState == GameFSM.Instance.goToBackgroundState)
        {
            return true;
        }
        if (currentState == GameFSM.Instance.cityState)
        {
            return _sceneName.Contains("City");
        }
        if (currentState == GameFSM.Instance.mapState)
        {
            return _sceneName.Contains("WorldMap");
        }
        if (currentState == GameFSM.Instance.combatState)
        {
            return _sceneName.Contains("Battle");
        }
        if (currentState == GameFSM.Instance.clanWarsState)
        {
            return _sceneName.Contains("ClanWarsMap");
        }
        if (currentState == GameFSM.Instance.developerSceneState)
        {
            return _sceneName.Contains("Developer");
        }
        // Any state not listed above accepts every scene.
        return true;
    }
}
