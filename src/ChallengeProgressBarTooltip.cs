/*
 * Builds a tooltip that says how many challenges at one difficulty unlock the next. Show picks the
 * unlock count and two difficulty name keys from baseDifficulty, then sets the icons. It formats a
 * localized sentence from both names and only then calls the base Show. The static constructor
 * sets the key strings once.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public partial class ChallengeProgressBarTooltip : GFFTooltip
{
    // Tooltip Localisation Key
    static string LOCALIZATION_KEY;

    static string DIFFICULTY_NORMAL_KEY;
    static string DIFFICULTY_HARD_KEY;
    static string DIFFICULTY_EPIC_KEY;

    public override Tooltip Show(RectTransform _target, Vector2 _offset, ToolTipManager.TOOLTIP_POSITION _toolTipPosition, Action _doAnimation)
    {
        string baseDifficultyName;
        string nextDifficultyName;

        int quantity;

        // NORMAL leads to HARD and HARD leads to EPIC. The count comes from the MapManager
        // singleton, so it must exist before Show runs.
        switch(baseDifficulty) {
            case MatchDifficulties.NORMAL:
                quantity = MapManager.Instance.normalChallengesToUnlockHard;

                // Difficulty Name
                baseDifficultyName = DIFFICULTY_NORMAL_KEY;
                nextDifficultyName = DIFFICULTY_HARD_KEY;

            break;

            case MatchDifficulties.HARD:
                quantity = MapManager.Instance.hardChallengesToUnlockEpic;

                // Difficulty Name
                baseDifficultyName = DIFFICULTY_HARD_KEY;
                nextDifficultyName = DIFFICULTY_EPIC_KEY;

            break;

            // Any other difficulty shows 0 and passes null keys to the localizer.
            default:
                quantity = 0;

                // Difficulty Name
                baseDifficultyName = null;
                nextDifficultyName = null;
                
            break;
        }

        quantityText.text = quantity.ToString();
        
        baseDifficultyImage.sprite = baseDifficultyIcon;
        nextDifficultyImage.sprite = nextDifficultyIcon;


        string baseDifficultyText = RebornLocalization.Get(baseDifficultyName);
        string nextDifficultyText = RebornLocalization.Get(nextDifficultyName);
        // The two localized names fill the template's arguments, base name first and next name
        // second.
        string localizedString = RebornLocalization.Get(LOCALIZATION_KEY, baseDifficultyText, nextDifficultyText);
        descriptionText.text = localizedString;
        descriptionText.ArabicFix();

        // The fields are filled before base.Show, whereas BuildingTooltip shows first and fills
        // afterwards.
        return base.Show(_target, _offset, _toolTipPosition, _doAnimation);
    }

    public ChallengeProgressBarTooltip()
    {
    }
    static ChallengeProgressBarTooltip()
    {
        // Localization Keys
        ChallengeProgressBarTooltip.LOCALIZATION_KEY = "CHALLENGE_POINTS_TOOLTIP";

        ChallengeProgressBarTooltip.DIFFICULTY_NORMAL_KEY = "DIFFICULTY_NORMAL";
        ChallengeProgressBarTooltip.DIFFICULTY_HARD_KEY = "DIFFICULTY_HARD";
        ChallengeProgressBarTooltip.DIFFICULTY_EPIC_KEY = "DIFFICULTY_EPIC";
    }
}
