/*
 * Builds a chained-event combat window: Initialize stores the match, event id and live event data,
 * then builds the stage scroll and two guarantee-reward panels that read those fields. The final
 * panel lists special rewards across the stages, the current one those of stages up to the
 * player's stage. Complete, Live and Preview then toggle the panels, and Complete relies on the
 * current-guarantee module kept by the rewards step.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public partial class ChainedCombatWindowFrame : MonoBehaviour
{
    public void Initialize(SerializableChainedMatch _chainedMatch, string _eventId)
    {
        chainedMatch 	= _chainedMatch;
        eventId      	= _eventId;
        eventData    	= GameFSM.gameData.GetLiveEventData(eventId);
        
        InstantiateAndConfigureChainedScroll();
        InstantiateAndConfigureRewards();
    }

    public void InstantiateAndConfigureRewards()
    {
        // Without an event id the current stage is 0, so only stage 0 counts toward the current
        // guarantee.
        int             currentStageIndex = 0;
        if (!string.IsNullOrEmpty(eventId))
            currentStageIndex = GameFSM.gameData.GetCurrentStageByEventId(eventId);

        List<ChestReward.ChestRewardInfo>   allRewardsForFinalGuarantee = new List<ChestReward.ChestRewardInfo>();
        List<ChestReward.ChestRewardInfo>   allRewardsForCurrentGuarantee = new List<ChestReward.ChestRewardInfo>();
        int difficulty = 0;

        // The final guarantee is built only while the current stage is below GetStagesCount(true,
        // ...); the loop walks GetStagesCount(false, ...), keeping playable stages with a special
        // reward.
        if (currentStageIndex < chainedMatch.GetStagesCount(true, eventData.playerHqLevelWhenJoined))
        {
            for (int i = 0; i < chainedMatch.GetStagesCount(false, eventData.playerHqLevelWhenJoined); ++i)
            {
                if (chainedMatch.stages[i].StageCanBePlayed(i, eventData.playerHqLevelWhenJoined) && chainedMatch.stages[i].hasSpecialReward)
                {
                    // The same variable fills both ref arguments and is reset before each call, so
                    // one reward's result never carries into the next.
                    difficulty = 0;
                    allRewardsForFinalGuarantee.Add(LiveEventManager.Instance.FixRewardForHeroTokens(chainedMatch.stages[i].specialReward, ref difficulty, ref difficulty));
                }
            }
        }

        // Inclusive bound: with currentStageIndex 2, stages 0, 1 and 2 are checked.
        for (int i = 0; i <= currentStageIndex; ++i)
        {
            if (chainedMatch.stages[i].StageCanBePlayed(i, eventData.playerHqLevelWhenJoined) && chainedMatch.stages[i].hasSpecialReward)
            {
                difficulty = 0;
                allRewardsForCurrentGuarantee.Add(LiveEventManager.Instance.FixRewardForHeroTokens(chainedMatch.stages[i].specialReward, ref difficulty, ref difficulty));
            }
        }

        // An empty final list hides its placeholder, but the current module is always built, even
        // when empty, and kept for Complete.
        if (allRewardsForFinalGuarantee.Count > 0)
            InstantiateAndSetGuaranteeRewards(finalGuaranteeTitle, finalGuaranteePlaceHolder, allRewardsForFinalGuarantee);
        else
            finalGuaranteePlaceHolder.SetActive(false);

        currentGuaranteeRewardsModuleClone = InstantiateAndSetGuaranteeRewards(currentGuaranteeTitle, currentGuaranteePlaceHolder, allRewardsForCurrentGuarantee);
    }

    public void InstantiateAndConfigureChainedScroll()
    {
        int stageIndex = 0;
        chainedModule = Instantiate(chainedModulePrefab);

        chainedModule.transform.SetParent(chainedScrollPlaceHolder.transform, false);
        chainedModule.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);

        if (!string.IsNullOrEmpty(eventId))
        {
            LiveEventData _eventData = GameFSM.gameData.GetLiveEventData(eventId);
            // Without joining, the scroll starts at stage 0; otherwise it starts at the stage
            // after the stored one.
            if (_eventData.joined)
                stageIndex = chainedMatch.GetNextStageIndex(_eventData.stageIndex, _eventData.playerHqLevelWhenJoined);
        }

        // A completed event shifts the scroll one stage further, e.g. next index 4 becomes 5.
        if (eventData.isCompleted)
        {
            chainedModule.Initialize(chainedMatch, (stageIndex + 1), 0, true, eventData.playerHqLevelWhenJoined);
        }
        else
        {
            chainedModule.Initialize(chainedMatch, stageIndex, 0, true, eventData.playerHqLevelWhenJoined);
        }
    }

    public GuaranteeRewardsModule InstantiateAndSetGuaranteeRewards(string _title, GameObject _placeHolder, List<ChestReward.ChestRewardInfo> _guaranteeRewards)
    {
        GuaranteeRewardsModule guaranteeRewardsModuleClone = Instantiate(guaranteeRewardsPrefab);
        guaranteeRewardsModuleClone.transform.SetParent(_placeHolder.transform, false);
        // Parenting with worldPositionStays false, plus a zeroed anchored position and unit scale,
        // centres the clone in the placeholder whatever the prefab's own transform.
        guaranteeRewardsModuleClone.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        guaranteeRewardsModuleClone.transform.localScale = new Vector3(1, 1, 1);

        ChestReward.ChestRewardInfo[] rewards = new ChestReward.ChestRewardInfo[_guaranteeRewards.Count];
        for (int i = 0; i < rewards.Length; ++i)
        {
            rewards[i] = _guaranteeRewards[i];
        }
        guaranteeRewardsModuleClone.SetGuaranteeItems(_title, rewards);

        // The clone is activated only after its items are set.
        guaranteeRewardsModuleClone.gameObject.SetActive(true);

        return guaranteeRewardsModuleClone;
    }

    public void Complete(){
        currentGuaranteePlaceHolder.gameObject.SetActive(true);
        // Dereferences the clone stored by InstantiateAndConfigureRewards, so that method must
        // have run first.
        currentGuaranteeRewardsModuleClone.moduleTitle.gameObject.SetActive(false);
        finalGuaranteePlaceHolder.gameObject.SetActive(false);
    }

    public void Live(){
        currentGuaranteePlaceHolder.gameObject.SetActive(true);
        finalGuaranteePlaceHolder.gameObject.SetActive(true);
    }
    public void Preview(){
        finalGuaranteePlaceHolder.gameObject.SetActive(true);
        currentGuaranteePlaceHolder.gameObject.SetActive(false);
    }
}
