using UnityEngine;

/// <summary>
/// The HUD button that opens the clan chat; unseenMessages is set when chat messages arrive.
/// </summary>
public class UIClanChatButton : MonoBehaviour
{
    public static bool unseenMessages;

    private UIClanChat clanChat;

    public void SetClanChat(UIClanChat _clanChat)
    {
        clanChat = _clanChat;
    }
}
