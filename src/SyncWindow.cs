/*
 * Shows a modal title and message and hides itself once online initialization finishes or the game
 * state machine enters its loading state. Open makes the window visible and subscribes to both
 * events. Close deactivates the object, which fires OnDisable to drop those subscriptions, so the
 * handlers stay attached only while the window is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class SyncWindow : MonoBehaviour
{
    public Text title;
    public Text msg;

    //====================================================================================================================
    /////////////////////////////////// M E T H O D S « U N I T Y » /////////////////////////////////////////

    private void Awake()
    {
        this.gameObject.SetActive(false);
    }
    
    private void OnDisable()
    {
        GameFSM.OnOnlineInitialized -= GameFSM_OnOnlineInitialized;
        // The instance may already be gone during teardown, so the state-machine unsubscribe is
        // skipped then.
        if(GameFSM.Instance != null)
            GameFSM.Instance.fsm.OnStateChange -= GameFSM_Instance_fsm_OnStateChange;
    }

    private void Update()
    {
        if(this.gameObject.activeSelf)
        {
        }
    }


    //-----------------------------------------------------------------
    // PUBLIC METHODS
    //-----------------------------------------------------------------
    public void Open(string _titleKey, string _msgKey)
    {
        this.gameObject.SetActive(true);
        // The key arguments are assigned as display text directly, without any lookup.
        title.text = _titleKey;
        title.ArabicFix();
        msg.text = _msgKey;
        msg.ArabicFix();

        // Removing before adding keeps repeated Open calls from registering the handler twice.
        GameFSM.OnOnlineInitialized -= GameFSM_OnOnlineInitialized;
        GameFSM.OnOnlineInitialized += GameFSM_OnOnlineInitialized;

        GameFSM.Instance.fsm.OnStateChange -= GameFSM_Instance_fsm_OnStateChange;
        GameFSM.Instance.fsm.OnStateChange += GameFSM_Instance_fsm_OnStateChange;
    }

    private void GameFSM_Instance_fsm_OnStateChange(FSM.FSMState _oldState, FSM.FSMState _newState)
    {
        // States have no equality operator, so this compares references: Close runs only when the
        // new state is that exact loadingState instance.
        if(_newState == GameFSM.Instance.loadingState)
            Close();
    }

    private void GameFSM_OnOnlineInitialized()
    {
        Close();
    }

    public void Close()
    {
        // Deactivation triggers OnDisable, which removes both event subscriptions.
        this.gameObject.SetActive(false);
    }

}
