/*
 * Holds a final rank base, content and rank-up unlock components, a base parent, initial rank
 * image and Text, slider objects, fighter data, a skills reveal controller, and a hero thumbnail
 * with a thumbnail list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class FighterEvolutionView
{
    public UIFighterFinalBaseRank FinalRankBase;
    public UIFighterUnlockItemComponent ContentUnlock;
    public UIFighterUnlockItemComponent RankUpUnlock;
    public Transform BaseParent;
    public Image InitialRankImageType;
    public Text InitialRankText;
    public List<GameObject> SliderElements;
    public FighterData fighter;
    public SkillsRevealController m_skillsRevealController;
    public UIFighterThumbnailEvolutionComponent thumbnailComponentHero;
    public List<UIFighterThumbnailEvolutionComponent> thumbnailsComponents;
}
