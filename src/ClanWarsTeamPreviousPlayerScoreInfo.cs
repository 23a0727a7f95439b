/*
 * Shows a team's attackers from its match history instead of its current participation. The
 * override passes the attackers of the first returned history entry to the inherited row builder,
 * which sorts and lays them out.
 */
using System.Collections.Generic;
using UnityEngine;

public class ClanWarsTeamPreviousPlayerScoreInfo : ClanWarsTeamPlayerScoreInfo
{
    public override void Initialize(ClanWarDetails.WarTeamData _teamData)
    {
        ClearList();
        playerScoreTemplate.gameObject.SetActive(false);
        GFFOnlineManager.Instance.ClanWarsGetMatchHistory(_teamData.teamId, 1, 0, delegate(List<ClanWarHistory> result, bool success)
        {
            if (success && result != null && result.Count > 0)
            {
                List<ClanWarDetails.WarAttackerEntry> attackers = result[0].attackers;
                GenerateAttackersEntries(attackers);
            }
        });
    }
}
