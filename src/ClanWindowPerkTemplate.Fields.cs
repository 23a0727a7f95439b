/*
 * One perk entry: serialized name, description and unlock texts, an icon, a locked object, stars,
 * a disabled material and a list of graphics.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ClanWindowPerkTemplate
{
    /// <summary>
    /// This is the only field here without SerializeField, so Unity neither keeps nor assigns it
    /// from the inspector.
    /// </summary>
    private int m_LevelToUnlock;
    [SerializeField] private Text m_perkDesc;
    [SerializeField] private Image m_perkIcon;
    [SerializeField] private Text m_perkName;
    [SerializeField] private Text m_unlockText;
}

public partial class ClanWindowPerkTemplate
{
    [SerializeField] private Material m_disabledMaterial;
    [SerializeField] private Graphic[] m_graphicsToDisable;
    [SerializeField] private GameObject m_perkLocked;
    [SerializeField] private Image[] m_stars;
}
