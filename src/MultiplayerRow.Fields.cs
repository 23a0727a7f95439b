using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class MultiplayerRow
{
    private Coroutine m_animCoroutine;
    private bool m_animRewards;
    private Image m_bkgImage;
    private bool m_isPlayer;
    private bool m_isSetup;
    private string m_playerId;
    private Text m_playerName;
    private Text m_ranking;
    private CanvasGroup m_rewardsGroup;
    private GameObject m_rowOptions;
    private Text m_score;
}

public partial class MultiplayerRow
{
    private Color m_originalCol;
    private Color m_playerColor;
}

public partial class MultiplayerRow
{
    private Image m_prizeDivider;
    private MultiplayerRewardRow[] m_rewards;
    private Color m_zerbaStripe;
}
