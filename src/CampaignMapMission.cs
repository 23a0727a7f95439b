/*
 * Map mission that exposes its mission as a campaign match, or null.
 */
using UnityEngine;

public partial class CampaignMapMission : MapMission
{
    public CampaignMatch GetCampaignMatch()
    {
        return mission as CampaignMatch;
    }
}
