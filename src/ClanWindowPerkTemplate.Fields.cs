using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ClanWindowPerkTemplate
{
    private int m_LevelToUnlock;
    private Text m_perkDesc;
    private Image m_perkIcon;
    private Text m_perkName;
    private Text m_unlockText;
}

public partial class ClanWindowPerkTemplate
{
    private Material m_disabledMaterial;
    private Graphic[] m_graphicsToDisable;
    private GameObject m_perkLocked;
    private Image[] m_stars;
}
