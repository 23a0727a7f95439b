/*
 * Declares GladiatorOffersWindowBoost's fields. For each of the dual, spear, sword-and-shield and
 * two-hands classes there is a button, a glow object and a table. It also holds a general table,
 * an m_classesButtons object, an items scroll, three BoostFighterContentOffer entries and an
 * m_splitItemsInClasses flag.
 */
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

    public GameObject m_dualTable;

    public GameObject m_generalTable;

    public GameOfferItemsScroll m_itemsScroll;

    public GameObject m_spearTable;

    public GameObject m_swordAndShieldTable;

    public GameObject m_twoHandsTable;

    public BoostFighterContentOffer offer1;

    public BoostFighterContentOffer offer2;

    public BoostFighterContentOffer offer3;
}
