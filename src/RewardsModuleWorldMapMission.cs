/*
 * Fills a mission's reward panel by cloning a template icon pair for each resource reward in a
 * snapshot. When the difficulty was already played or no rewards load, it shows a claimed message
 * instead. CleanRewards first removes earlier clones, and the template is only enabled while
 * cloning.
 */
using UnityEngine;

public partial class RewardsModuleWorldMapMission : MonoBehaviour
{
    #region Properties
    public MatchSnapshot MatchSnapshot { get; private set; }
    #endregion
	
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void ConfigureRewards(BaseMatch _baseMatch, MatchDifficulties _difficulty, MatchSnapshot _MatchSnapshot)
    {
        CleanRewards();

        this.MatchSnapshot = _MatchSnapshot;

        // Clones copy the template's active state, so the template is enabled before instantiating
        // and disabled again at the end.
        defaultRewardPair.gameObject.SetActive(true);

        bool alreadyCompleted = _baseMatch.IsAlreadyPlayed(_difficulty);

        RewardsRegistry reward = this.MatchSnapshot.LoadAllFixedRewards();
        if (!alreadyCompleted && reward != null)
        {
            rewardsMsg.gameObject.SetActive(false);

            System.Collections.Generic.Dictionary<ResourceReward, RewardCollection> resourceDictionary = reward.GetRegisteredRewardIfExist<ResourceReward>();
            foreach (System.Collections.Generic.KeyValuePair<ResourceReward, RewardCollection> res in resourceDictionary)
            {
                GFFResourceIconPair rewardPair = Instantiate(defaultRewardPair);
                rewardPair.SetReward(res.Value);
                rewardPair.transform.SetParent(defaultRewardPair.transform.parent, false);
            }
        }
        else
        {
            rewardsMsg.gameObject.SetActive(true);
            rewardsMsg.text = RebornLocalization.Get("REWARD_CLAIMED");
            rewardsMsg.ArabicFix();
        }

        defaultRewardPair.gameObject.SetActive(false);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void CleanRewards()
    {
        //Clean previous rewards
        foreach (Transform child in defaultRewardPair.transform.parent)
        {
            // The template shares its parent with the clones and is skipped here, so it survives
            // cleanup.
            if (child == defaultRewardPair.transform) continue;

            GameObject.Destroy(child.gameObject);
        }
    }
}
