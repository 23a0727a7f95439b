/*
 * The perks tab: serialized texts for clan name and level, auto healing, training time reduction
 * and orb request and donation limits. It also holds a banner, a perk template, active and
 * inactive perk colors, and public lists of value texts and perk elements, both starting empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ClanWindowPerksContent
{
    [SerializeField] private Text m_autoHealing;
    [SerializeField] private Text m_clanLevel;
    [SerializeField] private Text m_clanName;
    [SerializeField] private UIClanBanner m_flag;
    [SerializeField] private Text m_orbsDonationLimit;
    [SerializeField] private Text m_orbsRequestLimit;
    [SerializeField] private Text m_orbsRequestTime;
    [SerializeField] private ClanWindowPerkTemplate m_perkTemplate;
    [SerializeField] private Text m_trainingTimeReduction;
}

public partial class ClanWindowPerksContent
{
    [SerializeField] private Color m_colorForActivePerk;
}

public partial class ClanWindowPerksContent
{
    public List<Text> allValuesText = new List<Text>();
    public List<ClanWindowPerkTemplate> elements = new List<ClanWindowPerkTemplate>();
    [SerializeField] private Color m_colorForInactivePerk;
}
