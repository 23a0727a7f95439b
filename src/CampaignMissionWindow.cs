/*
 * Fills the mission info window for a campaign match: the title, either from the match's title key
 * or as the localized "_MISSION" text plus the one-based global mission number, the stars and flag
 * from stored results, and the difficulty buttons. Setup subscribes every difficulty button's
 * click to DifficultyButtonHandler and Close removes those subscriptions, so the two calls must
 * come in pairs. Picking a difficulty runs the base regeneration first, then marks the matching
 * button as selected and clears the others.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class CampaignMissionWindow : MissionInfoWindow 
{
    public override bool Setup(MapMission _mission) 
    {
        bool setup = base.Setup(_mission);

        CampaignMatch tmpMatch = (CampaignMatch)_mission.mission;

        if (!string.IsNullOrEmpty(tmpMatch.missionTitleKey))
        {
            levelNameTxt.text = RebornLocalization.Get(tmpMatch.missionTitleKey);
            RebornLocalizationExt.ArabicFix(levelNameTxt);
        }
        else
        {
            // The zero-based global index is shown one-based, so an index of 4 reads as the
            // "_MISSION" text followed by 5.
            int mission = ((CampaignMissionButton)_mission.uiBtn).GlobalMissionIndex + 1;
            levelNameTxt.text = string.Format("{0} {1}", RebornLocalization.Get("_MISSION"), mission);
            RebornLocalizationExt.ArabicFix(levelNameTxt);
        }

        // The base level label shows the same one-based number even when a title key supplies the
        // title.
        normalBaseLvlTxt.text = (((CampaignMissionButton)_mission.uiBtn).GlobalMissionIndex + 1).ToString();

        SetFlags(SetStars(tmpMatch));

        // Difficulty
        foreach (MissionWindowDifficulty diffButton in difficultyButtons)
        {
            diffButton.Initialize(tmpMatch);
            diffButton.OnDifficultyClicked += DifficultyButtonHandler;
        }

        if (tmpMatch.GetResultsData() != null)
        {
            // The stored star count is cast to a difficulty to preselect it. A count equal to
            // HERO's value is lowered by one step, so this path never preselects HERO.
            int diff = tmpMatch.GetResultsData().stars;
            if (diff == (int)MatchDifficulties.HERO)
                diff--;
            
            ChangeDifficultyAndRegenerateSnapshot((MatchDifficulties)diff);
        }

        return setup;
    }

    public override void Close(bool _withAnimation)
    {
        foreach (MissionWindowDifficulty diffButton in difficultyButtons)
        {
            diffButton.OnDifficultyClicked -= DifficultyButtonHandler;
        }

        base.Close(_withAnimation);
    }

    protected void DifficultyButtonHandler(MatchDifficulties _difficulty)
    {
        EventTracker.Instance.UIInteraction("Button", "Difficulty", "Mission");
        ChangeDifficultyAndRegenerateSnapshot(_difficulty);
    }
        
    protected override void ChangeDifficultyAndRegenerateSnapshot(MatchDifficulties _difficulty)
    {
        base.ChangeDifficultyAndRegenerateSnapshot(_difficulty);

        MissionWindowDifficulty tempDiffButton;
        for (int i = 0; i < difficultyButtons.Length; ++i)
        {
            tempDiffButton = difficultyButtons[i];
                
            if (_difficulty == tempDiffButton.difficulty)
                tempDiffButton.Select();
            else
                tempDiffButton.Unselect();
        }
    }

    protected override MatchSnapshot GenerateMatchSnapshot(MatchDifficulties _difficulty)
    {
        CampaignMatch match = selectedMission.mission as CampaignMatch;
        MatchSnapshot snapshot = MatchsFactory.Instance.GenerateMatchSnapshot(match, selectedDifficulty, true);
        return snapshot;
    }

    /// <summary>
    /// Hides the first three stars, then shows the first starsCount of them. It returns that count
    /// for SetFlags; for example, 2 stars shows stars[0] and stars[1].
    /// </summary>
    private int SetStars(CampaignMatch match)
    {
        int starsCount = 0;

        // H I D E    A L L    S T A R S
        for (int i = 0; i < 3; i++)
        {
            stars[i].gameObject.SetActive(false);
        }

        if (match.GetResultsData() != null)
            starsCount = match.GetResultsData().stars;

        for (int i = 0; i < starsCount; i++)
        {
            stars[i].gameObject.SetActive(true);
        }

        return starsCount;
    }

    /// <summary>
    /// Counts outside 0–3 match no case and leave the current sprite in place. A count of 2 picks
    /// flags[1].
    /// </summary>
    private void SetFlags(int stars)
    {
        switch (stars)
        {
            case 0:
                flagImage.sprite = flags[0];
                break;
            case 1:
            case 2:
                flagImage.sprite = flags[1];
                break;
            case 3:
                flagImage.sprite = flags[2];
                break;
        }
    }
}
