using UnityEngine;

/// <summary>
/// Interface used to send messages to specific users.
/// </summary>
public partial class UsersMaintenanceMessagingMenu : MonoBehaviour
{
    public UnityEngine.UI.Button sendMessageButton;

    /// <summary>
    /// Set Start method
    /// </summary>        
    private void Start()
    {
        // The send message is only triggered by send button
        sendMessageButton.onClick.AddListener(SendMessageButtonListener);
    }

    /////////////////////////////////// BUTTONS LISTENERS FUNCTIONS START ///////////////////////////////////

#pragma warning disable 0612 //< Ignore obsolete warnings (due tonewer package)

    /// <summary>
    /// Send message button listener, executed when the send messages button is pressed.
    /// </summary>
    private void SendMessageButtonListener()
    {

    }
#pragma warning restore 0612 //< Stop ignore obsolete warnings

    /////////////////////////////////// BUTTONS LISTENERS FUNCTIONS END ///////////////////////////////////
}
