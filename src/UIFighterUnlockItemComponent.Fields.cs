/*
 * Holds an unlock item's glow, indicator and progress slider, its level and rank texts, its type,
 * unlockable and badge visuals, and the evolution view and skill reveal slot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class UIFighterUnlockItemComponent
{
    public GameObject Glow;
    public GameObject Indicator;
    public Text LevelText;
    public Slider ProgressSlider;
    public Text RankText;
    public Text RankUPRankText;
    public Image TypeGladidatorImage;
    public Image UnlockeableImage;
    public Image badgeImg;
    public Text badgeTxt;
    public FighterEvolutionView m_fighterEvolutionView;
    public FighterDetailSkillsReveal m_skillRevealSlot;
}
