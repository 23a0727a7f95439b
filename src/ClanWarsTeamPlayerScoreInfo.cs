/*
 * Builds a ranked list of a team's attackers. Initialize clears earlier rows, hides the template
 * and requests participation details. On success with at least one entry, the callback converts
 * entries to scores, sorts them by descending score and clones the template once per player with a
 * 1-based position. Rows are kept in cachedListPlayerScore so ClearList can destroy them on the
 * next Initialize. Subclasses can override the request, row generation and ordering.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class ClanWarsTeamPlayerScoreInfo : MonoBehaviour
{
    public virtual void Initialize(ClanWarDetails.WarTeamData _teamData)
    {
        ClearList();
        playerScoreTemplate.gameObject.SetActive(false);
        // The request is asynchronous, so rows appear only when the callback runs; a failed or
        // empty result leaves the list empty after ClearList.
        GFFOnlineManager.Instance.ClanWarsGetParticipationDetails(_teamData.teamId, delegate (List<ClanWarDetails.WarAttackerEntry> result, long lastEvent, bool success)
        {
            if (success && result != null && result.Count > 0)
            {
                GenerateAttackersEntries(result);
            }
        });
    }

    /// <summary>
    /// Empties the list.
    /// </summary>
    public void ClearList()
    {
        if (cachedListPlayerScore != null)
        {
            foreach (ClanWarsPlayerScoreInfo userScore in cachedListPlayerScore)
            {
                if (userScore != null)
                {
                    Destroy(userScore.gameObject);
                }
            }

            cachedListPlayerScore.Clear();
        }
    }

    protected virtual void GenerateAttackersEntries(List<ClanWarDetails.WarAttackerEntry> attackers)
    {
        List<TeamMemberWarScore> listScore = new List<TeamMemberWarScore>();

        foreach (ClanWarDetails.WarAttackerEntry attacker in attackers)
        {
            TeamMemberWarScore score = new TeamMemberWarScore(attacker.id, attacker.name, attacker.score, attacker.attackCount);
            listScore.Add(score);
        }

        if (listScore.Count > 0)
        {
            List<TeamMemberWarScore> orderListScore = GetOrderTeamScores(listScore);

            // INSTANTIATE THE PLAYERS AND THEIR SCORES IN ORDER

            int position = 0;
            foreach (TeamMemberWarScore playerScore in orderListScore)
            {
                // Incremented before use, so the first row shows position 1.
                position++;

                ClanWarsPlayerScoreInfo sc = Instantiate(playerScoreTemplate);
                sc.gameObject.SetActive(true);
                sc.transform.SetParent(content);
                sc.transform.localScale = Vector3.one;
                sc.Initialize(playerScore, position);
                cachedListPlayerScore.Add(sc);
            }
        }
    }

    protected virtual List<TeamMemberWarScore> GetOrderTeamScores(List<TeamMemberWarScore> _listToOrder)
    {
        List<TeamMemberWarScore> _orderTeamScores = new List<TeamMemberWarScore>();

        // Exchange sort that reorders the given list in place and returns that same list; for
        // example, scores 3, 5, 4 become 5, 3, 4 after the first pass and 5, 4, 3 after the
        // second, and equal scores are never swapped.
        for (int i = 0; i < _listToOrder.Count; i++)
        {
            for (int j = i + 1; j < _listToOrder.Count; j++)
            {
                TeamMemberWarScore tm1 = _listToOrder[i];
                TeamMemberWarScore tm2 = _listToOrder[j];
                if (tm2.score > tm1.score)
                {
                    TeamMemberWarScore tmpPlayerScore = tm1;

                    _listToOrder[i] = _listToOrder[j];
                    _listToOrder[j] = tmpPlayerScore;

                }
            }
        }

        _orderTeamScores = _listToOrder;
        return _orderTeamScores;
    }
}
