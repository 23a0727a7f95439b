/*
 * Debug panel that posts a manual attack result. It reads a graph index and a points value from
 * text fields and sends them for the current clan's team. On success, it writes the returned score
 * and next attack time into the cached war data and into the capture point, then forces the point
 * to refresh.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class ClanWarsDebugPanel : MonoBehaviour
{
    public void AddPoints()
    {
        PostAttackResult();
    }

    void PostAttackResult()
    {
        // int.Parse throws on empty or non-numeric text. The graph index typed in is turned into a
        // combat index here.
        int _index = ClanWarsManager.Instance.ClanWarGraph.GetCapturePoint(int.Parse(index.text)).MyTeamOptions.combatIndex;
        GFFOnlineManager.Instance.ClanWarsPostAttackResult(Clan.Current.teamId, int.Parse(pointsToAdd.text), _index, (score, nextAttack, wasClamped, success) =>
            {   
                if(success == true)
                {
                    ClanWarsData data = ClanWarsManager.Instance.GetClanWarData();
                    // The combat index is used both to index the arenas array and, below, for
                    // GetCapturePoint.
                    data.serverDetails.extraData.arenas[_index].score = score;
                    data.serverDetails.extraData.arenas[_index].nextAttack = nextAttack;

                    ClanWarsCapturePoint cp = ClanWarsManager.Instance.ClanWarGraph.GetCapturePoint(_index);
                    cp.UpdateScore(score);
                    cp.UpdateCooldown(nextAttack);
                    cp.ForceRefresh();

                    string feedback = string.Format("<color=green>Post Attack: Success!</color>\nScore: {0}, Next Attack: {1}, Was Clamped: {2}", score, nextAttack, wasClamped);
                }
            });
    }
}
