using UnityEngine;
#if GENERA_DEVELOPER_MODE
using UnityEngine.UI;
using GameSparks.Core;

public partial class PlayerMatchmakingDeveloperRow : MonoBehaviour
{
    public void Initialize(LeaderboardPlayerInfo _playerLeaderboardInfo, MultiplayerEvent _multiplayerEvent)
    {
        userId.text = _playerLeaderboardInfo.userId;
        userLabel.text = _playerLeaderboardInfo.username;
        fameLabel.text = _playerLeaderboardInfo.score2.ToString();
        uploadIdLabel.text = _playerLeaderboardInfo.gameDataUploadId;
        attackButton.onClick.AddListener(() =>
        {
            DeveloperMenu.instance.ConfigureGameFSMBeforeExitting();
                GameFSM.Instance.GoToMultiplayerCombat(_multiplayerEvent, MatchDifficulties.NORMAL, _playerLeaderboardInfo.userId, null, true);
        });
    }
}
#endif
