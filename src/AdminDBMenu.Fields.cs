using UnityEngine;
using UnityEngine.UI;

public partial class AdminDBMenu : MonoBehaviour
{
    public Button fillDB;
    public Button matchmakingButton;
    public Button matchmakingAndPlayButton;
    public Button closeButton;
    public Button retrieveMatchResults;
    public Button logoutButton;
    public Button disconnectFromFacebook;
    public Button attackToPlayerButton;
    public Button unlinkAccount;
    public InputField attackToPlayerId;
    public InputField playerIdInputField;
    public Dropdown multiplayerEventDropdown;
    public Text selectedEventInfo;
    public MultiplayerEventDataDeveloperInfo multiplayerEventDataInfo;
#if GENERA_DEVELOPER_MODE
    public PlayerMatchmakingDeveloperRow playerMatchmakingDeveloperRowTemplate;
#endif

    MultiplayerEvent[] multiplayerEvents;
}
