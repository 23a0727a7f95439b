using UnityEngine;

/// <summary>
/// The game's customer-support component on the GameFSM object (conversation and FAQ windows of
/// the support service). No support SDK is set up here, so IsSetup stays false and the windows
/// are only logged.
/// </summary>
public class HelpShiftManager : MonoBehaviour
{
    public bool IsSetup { get; private set; }

    public void SetMetaDataToUser()
    {
        Debug.Log("HelpShiftManager: user metadata " + GameFSM.userSaveGame.GetUserInfo().GetUserId(false));
    }

    public void ShowConversation()
    {
        Debug.Log("HelpShiftManager: conversation");
    }

    public void ShowFAQSection(string _sectionId)
    {
        Debug.Log("HelpShiftManager: FAQ section " + _sectionId);
    }
}
