/*
 * Fills a campaign mission button from its match data: earned stars, a boss or rounds icon, a
 * one-based level number, the lock state, a flag sprite and a material. Setup runs the base Setup
 * first and then casts the mission to CampaignMapMission. GlobalMissionIndex must be set before
 * Setup because the level text reads it.
 */
using UnityEngine;

public partial class CampaignMissionButton : AbstractMissionButton
{
    public int GlobalMissionIndex { get; set; }

    protected override void Awake()
    {
        base.Awake();

        // Cached so an available mission can switch back after the disabled material was applied.
        originalButtonMaterial = flagImg.sharedMaterial;
    }

    public override bool Setup(MapMission _mission)
    {
        base.Setup(_mission);

        CampaignMapMission campaignMapMission = (CampaignMapMission)_mission;

        CampaignMatch campaingMatch = campaignMapMission.GetCampaignMatch();

        GameProgress.CampaignResultData data = campaingMatch.GetResultsData();

        // Stars fill from the left, so two stars show the left and center images.
        if (data != null)
        {
            leftStarImg.gameObject.SetActive(data.stars > 0);
            centerStarImg.gameObject.SetActive(data.stars > 1);
            rightStarImg.gameObject.SetActive(data.stars > 2);
        }
        else
        {
            leftStarImg.gameObject.SetActive(false);
            rightStarImg.gameObject.SetActive(false);
            centerStarImg.gameObject.SetActive(false);
        }

        // Both icons are cleared before one is picked, so a reused button drops old icons, and the
        // boss icon wins over rounds.
        bossSpecialIcon.gameObject.SetActive(false);
        roundsSpecialIcon.gameObject.SetActive(false);

        bool isBossMission = campaignMapMission.GetComponent<MapBossInfo>() != null;
        bool isRoundsMode = campaingMatch.mode == MatchMode.ROUNDS;

        if (isBossMission)
        {
            bossSpecialIcon.gameObject.SetActive(true);
        }
        else if (isRoundsMode)
        {
            roundsSpecialIcon.gameObject.SetActive(true);            
        }

        // A zero-based index of 0 is shown as "1".
        levelTxt.Text = (GlobalMissionIndex + 1).ToString();

        lockImg.gameObject.SetActive(!campaignMapMission.isAvailable);
        levelTxt.gameObject.SetActive(campaignMapMission.isAvailable);

        // An unplayed NORMAL difficulty gives the last-mission flag whatever EPIC's state. NORMAL
        // and EPIC both played give the completed flag, and NORMAL alone gives the normal flag.
        if (!campaingMatch.IsAlreadyPlayed(MatchDifficulties.NORMAL))
        {
            flagImg.sprite = lastMissionFlag;
        }
        else if (campaingMatch.IsAlreadyPlayed(MatchDifficulties.EPIC))
        {
            flagImg.sprite = completedFlag;
        }
        else
        {
            flagImg.sprite = normalFlag;
        }

        btn.interactable = campaignMapMission.isAvailable;

        if (!campaignMapMission.isAvailable)
        {
            flagImg.sharedMaterial = Resources.Load<Material>("DisabledButtonMaterial");
        }
        else
        {
            flagImg.sharedMaterial = originalButtonMaterial;
        }

        return true;
    }
}
