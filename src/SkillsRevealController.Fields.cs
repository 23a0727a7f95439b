/*
 * References for SkillsRevealController: arrays of active, passive and all skill slots plus reveal
 * slots, the fighter's data, a buy button and a VIP ad reveal button, a VIP marker and a
 * buttons-off flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class SkillsRevealController
{
    public FighterDetailSkill[] m_activeSkillSlots;
    public FighterDetailSkill[] m_allSkillSlots;
    public FighterData m_fighterData;
    public FighterDetailSkill[] m_passiveSkillSlots;
    public GFFBuyHardButton m_revealHardButton;
    public RebornButton m_revealVIPAdButton;
    public FighterDetailSkillsReveal[] m_skillRevealSlots;
    public GameObject m_userIsVIP;
    public GameObject revealButtonsParent;
    public BravoShopItem subscriptionShopItem;
    public bool toggleOffButtonsIfCantRevealMoreSkills;
}
