/*
 * Declares MultiplayerEventClanWarInfo fields: a canCombat flag, a button with its label, and
 * private serialized has-clan and no-clan groups with league and level texts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class MultiplayerEventClanWarInfo
{
    public bool canCombat;
    /// <summary>
    /// Each of the three constants holds a string equal to its own name.
    /// </summary>
    public const string CLAN_WARS_MUST_HAVE_CLAN_ERROR = "CLAN_WARS_MUST_HAVE_CLAN_ERROR";
    public const string GO_TO_CLAN_WARS_BUTTON_COMBAT = "GO_TO_CLAN_WARS_BUTTON_COMBAT";
    public const string GO_TO_CLAN_WARS_BUTTON_NO_COMBAT = "GO_TO_CLAN_WARS_BUTTON_NO_COMBAT";
    public Text goToClanWarsButtonText;
    public RebornButton goToClanWarSceneButton;
    [SerializeField] private GameObject m_hasClanGroup;
    [SerializeField] private Text m_leagueText;
    [SerializeField] private Text m_levelText;
    [SerializeField] private GameObject m_noClanGroup;
}
