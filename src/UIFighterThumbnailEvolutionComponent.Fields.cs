/*
 * Holds a fighter evolution thumbnail, level and rank texts, a hero image and a level pose index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class UIFighterThumbnailEvolutionComponent
{
    public Thumbnail FighterThumbnail;
    public Text LevelText;
    public Text RankText;
    public int fighteLevelPoseIndex;
    public Image heroThumbnail;
}
