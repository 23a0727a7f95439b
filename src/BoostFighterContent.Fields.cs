using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GladiatorOffersWindowBoost
{
    public GameObject m_classesButtons;

    public RebornButton m_dualButton;

    public GameObject m_dualGlow;

    public RebornButton m_spearButton;

    public GameObject m_spearGlow;

    public bool m_splitItemsInClasses;

    public RebornButton m_swordAndShieldButton;

    public GameObject m_swordAndShieldGlow;

    public RebornButton m_twoHandsButton;

    public GameObject m_twoHandsGlow;
}
