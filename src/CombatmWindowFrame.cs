/*
 * Fills a combat window for one stage of a chained match: a rewards module and, when the stage has
 * a special reward, a guarantee module are instantiated under their placeholders, then a counters
 * module is built for the same stage. The overload without a stage number shows stage 0.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public partial class CombatmWindowFrame : MonoBehaviour
{
    public void Initialize(SerializableChainedMatch _match, int _hqLevel)
    {
        ConfigureRewards(_match, 0, _hqLevel);
        ConfigureCounters(_match, 0, _hqLevel);
    }

    public void Initialize(SerializableChainedMatch _match, int _stageNumber, int _hqLevel)
    {
        ConfigureRewards(_match, _stageNumber, _hqLevel);
        ConfigureCounters(_match, _stageNumber, _hqLevel);
    }

    public void ConfigureRewards(SerializableChainedMatch _match, int _stageNumber, int _hqLevel)
    {
        RewardsModuleWorldMapMission rewards;
        
        rewards = Instantiate(rewardsModule);
        rewards.transform.SetParent(fixedRewardPlaceHolder.transform, false);
        rewards.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
    
        // The rewards module receives the stage's configured match, its difficulty and a snapshot
        // generated for the given HQ level.
        rewards.ConfigureRewards(_match.GetConfiguredMatch(_stageNumber), _match.stages[_stageNumber].difficulty, _match.GenerateMatchSnapshot(_stageNumber, _hqLevel, null));

        if (_match.stages[_stageNumber].hasSpecialReward)
        {
            GuaranteeRewardsModule guaranteeRewards;
            int                    difficulty;

            guaranteeRewards = Instantiate(guaranteeRewardsModule);
            guaranteeRewards.transform.SetParent(guaranteeRewardPlaceHolder.transform, false);
            guaranteeRewards.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        
            // Zeroed and passed for both ref arguments; the guarantee shows the stage's single
            // special reward.
            difficulty = 0;
            guaranteeRewards.SetGuaranteeItems(guaranteeTitleKey, new ChestReward.ChestRewardInfo[]{
                LiveEventManager.Instance.FixRewardForHeroTokens(_match.stages[_stageNumber].specialReward, ref difficulty, ref difficulty)
            });
        }
        else
        {
            // Without a special reward the guarantee placeholder is hidden rather than left empty.
            guaranteeRewardPlaceHolder.SetActive(false);
        }
    }

    public void ConfigureCounters(SerializableChainedMatch _match, int _stageNumber, int _hqLevel)
    {
        CounterCombatWindowModule modulesCounters;

        modulesCounters = Instantiate(countersModule);
        modulesCounters.transform.SetParent(countersPlaceHolder.transform, false);
        modulesCounters.transform.localPosition = new Vector3(0, 0, 0);
        // Counters are always initialized as playable, so ShowError is never reached through this
        // call.
        modulesCounters.Initialize(_match, _stageNumber, true, _hqLevel);
    }
}
