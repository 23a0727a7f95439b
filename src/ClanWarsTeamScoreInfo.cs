/*
 * Updates one team's panel on the clan wars screen from its war data. It sets the flag and name,
 * then the laurel, captured-point count and score rate, read from the clan wars manager for either
 * the player's own team or the enemy. Nothing changes when the player has no clan.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public partial class TeamScore : MonoBehaviour
{
    //*******************************************************************************************
    //* Public methods.
    //*******************************************************************************************

    public void RefreshInfo(ClanWarDetails.WarTeamData _teamData)
    {
        if (!Clan.HasClan)
            return;

        teamFlag.RefreshContent(_teamData.bannerBase64, Clan.CalculateLevel(_teamData.xp));
        teamName.text = _teamData.teamName;
        teamName.ArabicFix();
        // The team is the player's own only when its id matches the current clan's team id, and
        // this chooses the branch below.
        isMyTeam = (_teamData.teamId == Clan.Current.teamId);

        if (isMyTeam)
        {
            // The laurel shows only when this team strictly leads; on a tie it is hidden on both
            // panels.
            if (ClanWarsManager.Instance.MyTeamScore > ClanWarsManager.Instance.EnemyTeamScore && flagLaurel != null)
            {
                flagLaurel.gameObject.SetActive(true);
            }
            else if (flagLaurel != null)
            {
                flagLaurel.gameObject.SetActive(false);
            }

            // Shown as captured over total, for example 3/7.
            arenasAmount.text = ClanWarsManager.Instance.MyTeamCapturePoints.ToString() + "/" + ClanWarsManager.Instance.ClanWarGraph.CapturePointsCount().ToString();
            pointPerMinute.text = "+" + ClanWarsManager.Instance.GetScoresPerSampleTime(true).ToString();
        }
        else
        {
            if (ClanWarsManager.Instance.EnemyTeamScore > ClanWarsManager.Instance.MyTeamScore && flagLaurel != null)
            {
                flagLaurel.gameObject.SetActive(true);
            }
            else if (flagLaurel != null)
            {
                flagLaurel.gameObject.SetActive(false);
            }

            arenasAmount.text = ClanWarsManager.Instance.EnemyTeamCapturePoints.ToString() + "/" + ClanWarsManager.Instance.ClanWarGraph.CapturePointsCount().ToString();
            pointPerMinute.text = "+" + ClanWarsManager.Instance.GetScoresPerSampleTime(false).ToString();
        }
    }
}
