/*
 * Holds a capture point's info display: fighter counters, points per sample, difficulty and reward
 * images, and the fame, reward and xp quantities. It also keeps one sprite each for the regular,
 * hard and epic difficulties.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ClanWarsCapturePointInfoComponent
{
    public FighterQuantityCounter[] counters;
    public Text amountOfPointsPerSample;
    public Image difficultyImage;
    public Text fameQuatity;
    public Image rewardImage;
    public Text rewardQuatity;
    public Text xpQuatity;
}

public partial class ClanWarsCapturePointInfoComponent
{
    public Sprite epicDifficultySprite;
    public Sprite hardDifficultySprite;
    public Sprite regularDifficultySprite;
}
