/*
 * Declares MultiplayerRow state: private serialized references to background, name, ranking,
 * score, rewards group, options, prize divider and reward rows, plus three colors. Fields without
 * SerializeField hold runtime values: an animation coroutine, a player id, player and setup flags
 * and a reward-animation flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class MultiplayerRow
{
    private Coroutine m_animCoroutine;
    private bool m_animRewards;
    [SerializeField] private Image m_bkgImage;
    private bool m_isPlayer;
    private bool m_isSetup;
    private string m_playerId;
    [SerializeField] private Text m_playerName;
    [SerializeField] private Text m_ranking;
    [SerializeField] private CanvasGroup m_rewardsGroup;
    [SerializeField] private GameObject m_rowOptions;
    [SerializeField] private Text m_score;
}

public partial class MultiplayerRow
{
    [SerializeField] private Color m_originalCol;
    [SerializeField] private Color m_playerColor;
}

public partial class MultiplayerRow
{
    [SerializeField] private Image m_prizeDivider;
    [SerializeField] private MultiplayerRewardRow[] m_rewards;
    [SerializeField] private Color m_zerbaStripe;
}
