/*
 * Holds the tooltip's references: a base difficulty value with its icon and image, a
 * next-difficulty icon and image, and description and quantity texts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class ChallengeProgressBarTooltip
{
    public MatchDifficulties baseDifficulty;
    public Sprite baseDifficultyIcon;
    public Image baseDifficultyImage;
    public Text descriptionText;
    public Sprite nextDifficultyIcon;
    public Image nextDifficultyImage;
    public Text quantityText;
}
