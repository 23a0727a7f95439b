/*
 * A lives event window's references: claim, combat, continue and offers buttons; background; info,
 * live and preview texts and timers; the live event and its data; the next stage number; mission
 * button; and the chained, lives, rewards and title modules.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class SinglePlayerEventWithLivesWindow
{
    public RebornButton m_claimRewardButton;

    public Image m_eventBg;

    public GameObject m_infoModule;

    public Text m_infoModuleText;

    public SerializableLiveEvent m_liveEvent;

    public LiveEventData m_liveEventData;

    public Text m_liveText;

    public GameObject m_liveTimer;

    public int m_nextStageNumber;

    public Text m_previewText;

    public GameObject m_previewTimer;

    public SinglePlayerEventMissionButton m_singlePlayerEventMissionButton;

    public ChainedModule m_chainedModule;

    public GFFMultiResourceButton m_combatButton;

    public GFFMultiResourceButton m_continueButton;

    public SinglePlayerEventLivesModule m_livesModule;

    public RewardButton m_offersButton;

    public SinglePlayerEventRewardsScrollModule m_rewards;

    public SinglePlayerEventTitleModule m_titleModule;

    /// <summary>
    /// Preview comes first, so it is the value of m_windowMode until the field is set.
    /// </summary>
    public enum WindowMode
    {
        Preview,
        PreJoin,
        InProgress,
        NeedToContinue,
        NeedToContinueAndClaimReward,
        ClaimReward
    }

    private WindowMode m_windowMode;
}
