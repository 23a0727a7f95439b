using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class MultiplayerEventInfoWithDifficulty
{
    private Text m_claimButtonText;
    private Coroutine m_coroutine;
    private float m_durationBarAnim;
    private float m_durationBarAnim2;
    private GameObject m_endContent;
    private GameObject m_endContent2;
    private Text m_finalPosition;
    private bool m_finishScoreBar;
    private static int m_lastRanking;
    private int m_lastScore;
    private LeagueEvent m_leagueEvent;
    private Image m_leagueIcon;
    private Text m_leagueText;
    private float m_nextUpdate;
    private Text m_noRewardsText;
    private GameObject m_progressComplete;
    private GameObject m_progressComplete2;
    private GameObject m_progressSection;
    private Text m_progressText;
    private Text m_progressText2;
    private GameObject m_refreshSpinner;
    private GameObject m_rowsRoot;
    private GameObject m_rowTemplate;
    private int m_score;
    private int m_scoreTmp;
    private float m_startBarAnim;
    private float m_startedRefresh;
    private Text m_timeLeftText;
    private GameObject m_timerSection;
    private Text m_titleText;
    private bool m_updateScoreBar;
}

public partial class MultiplayerEventInfoWithDifficulty
{
    private int m_minScore;
}

public partial class MultiplayerEventInfoWithDifficulty
{
    private Text m_errorMessage;
    private Image m_progressBar;
    private Image m_progressBar2;
    private MultiplayerRewardRow[] m_rewards;
    private List<MultiplayerRow> m_rows = new List<MultiplayerRow>();
}
