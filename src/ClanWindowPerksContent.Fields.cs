using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ClanWindowPerksContent
{
    private Text m_autoHealing;
    private Text m_clanLevel;
    private Text m_clanName;
    private UIClanBanner m_flag;
    private Text m_orbsDonationLimit;
    private Text m_orbsRequestLimit;
    private Text m_orbsRequestTime;
    private ClanWindowPerkTemplate m_perkTemplate;
    private Text m_trainingTimeReduction;
}

public partial class ClanWindowPerksContent
{
    private Color m_colorForActivePerk;
}

public partial class ClanWindowPerksContent
{
    public List<Text> allValuesText = new List<Text>();
    public List<ClanWindowPerkTemplate> elements = new List<ClanWindowPerkTemplate>();
    private Color m_colorForInactivePerk;
}
