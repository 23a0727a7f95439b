/*
 * Shows one capture point's options for the player's team. These are the multiplier, the reward
 * quantity and sprite, the fame bonus, a fixed +1 XP label, a difficulty sprite and the per-class
 * restriction counters.
 */
using UnityEngine;

public partial class ClanWarsCapturePointInfoComponent : MonoBehaviour
{
    public void Setup(ClanWarsCapturePoint _capturePoint)
    {
        amountOfPointsPerSample.text = _capturePoint.MyTeamOptions.multiplier.ToString();
        rewardQuatity.text = _capturePoint.MyTeamOptions.reward.quantity.ToString();
        xpQuatity.text = "+1";
        fameQuatity.text = "+" + _capturePoint.MyTeamOptions.clanFameReward.ToString();
        rewardImage.sprite = _capturePoint.MyTeamOptions.reward.rewardType.GetSprite();
        MatchDifficulties difficulty = _capturePoint.GetDifficulty(_capturePoint.MyTeamOptions.difficulty);
        // A difficulty outside these three cases leaves the previous sprite in place.
        switch (difficulty)
        {
            case MatchDifficulties.REGULAR:
                difficultyImage.sprite = regularDifficultySprite;
                break;
            case MatchDifficulties.HARD:
                difficultyImage.sprite = hardDifficultySprite;
                break;
            case MatchDifficulties.EPIC:
                difficultyImage.sprite = epicDifficultySprite;
                break;
        }
        // The loop is bounded by the length of fighterClassRestrictions, and indices with no
        // matching counter are skipped. For example, five restrictions and three counters fill
        // three counters.
        for (int i = 0; i < _capturePoint.fighterClassRestrictions.Length; i++)
        {
            if (i < this.counters.Length)
            {
                this.counters[i].Initialize(_capturePoint.MyTeamOptions.classRestrictions[i]);
            }
        }
    }
}
