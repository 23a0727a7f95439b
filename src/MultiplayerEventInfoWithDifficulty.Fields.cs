/*
 * Declares MultiplayerEventInfoWithDifficulty state, mostly private fields marked with
 * SerializeField so Unity's inspector can set them. Two sets of progress bars, texts and
 * completion objects sit beside score counters, bar animation timing, refresh timing, league
 * display references and reward and row collections. The fields without SerializeField hold
 * runtime values such as a coroutine handle, scores and update flags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class MultiplayerEventInfoWithDifficulty
{
    [SerializeField] private Text m_claimButtonText;
    /// <summary>
    /// Not serialized, and null until a coroutine is stored in it.
    /// </summary>
    private Coroutine m_coroutine;
    [SerializeField] private float m_durationBarAnim;
    [SerializeField] private float m_durationBarAnim2;
    [SerializeField] private GameObject m_endContent;
    [SerializeField] private GameObject m_endContent2;
    [SerializeField] private Text m_finalPosition;
    private bool m_finishScoreBar;
    /// <summary>
    /// Static, so every instance of this class shares one last ranking value instead of each
    /// keeping its own.
    /// </summary>
    private static int m_lastRanking;
    private int m_lastScore;
    [SerializeField] private LeagueEvent m_leagueEvent;
    [SerializeField] private Image m_leagueIcon;
    [SerializeField] private Text m_leagueText;
    private float m_nextUpdate;
    [SerializeField] private Text m_noRewardsText;
    [SerializeField] private GameObject m_progressComplete;
    [SerializeField] private GameObject m_progressComplete2;
    [SerializeField] private GameObject m_progressSection;
    [SerializeField] private Text m_progressText;
    [SerializeField] private Text m_progressText2;
    [SerializeField] private GameObject m_refreshSpinner;
    [SerializeField] private GameObject m_rowsRoot;
    [SerializeField] private GameObject m_rowTemplate;
    private int m_score;
    private int m_scoreTmp;
    private float m_startBarAnim;
    private float m_startedRefresh;
    [SerializeField] private Text m_timeLeftText;
    [SerializeField] private GameObject m_timerSection;
    [SerializeField] private Text m_titleText;
    private bool m_updateScoreBar;
}

public partial class MultiplayerEventInfoWithDifficulty
{
    private int m_minScore;
}

public partial class MultiplayerEventInfoWithDifficulty
{
    [SerializeField] private Text m_errorMessage;
    [SerializeField] private Image m_progressBar;
    [SerializeField] private Image m_progressBar2;
    [SerializeField] private MultiplayerRewardRow[] m_rewards;
    /// <summary>
    /// Runtime rows start as an empty list, kept apart from the serialized reward rows.
    /// </summary>
    private List<MultiplayerRow> m_rows = new List<MultiplayerRow>();
}
