using UnityEngine;

/// <summary>
/// The HUD button that opens the clan chat (a touch opens it, another closes it); unseenMessages is set when chat
/// messages arrive.
/// </summary>
[RequireComponent(typeof(RebornButton))]
public class UIClanChatButton : MonoBehaviour
{
    public static bool unseenMessages;

    private UIClanChat clanChat;

    public void SetClanChat(UIClanChat _clanChat)
    {
        clanChat = _clanChat;
    }

    private void OnEnable()
    {
        GetComponent<RebornButton>().OnClickEvent += OnClick;
    }

    private void OnDisable()
    {
        GetComponent<RebornButton>().OnClickEvent -= OnClick;
    }

    private void OnClick(GameObject _source)
    {
        if (clanChat.IsOpen)
            clanChat.Close();
        else
            clanChat.Open();
    }
}
