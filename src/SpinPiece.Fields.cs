/*
 * Per-piece data for the spin wheel: radial start and end positions, weights, prize and reward
 * collection, and images. It also holds a palette of colors and sprites named for prize kinds such
 * as gold, iron, wood, stone, orbs, keys, statues, items, consumables and death.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class SpinPiece
{
    public float finalRadialPos;

    public SpinPieceGlow Glow;

    public float initRadialPos;

    public float minAngletoResize;

    public Image pieceImage;

    public SpinPrize prize;

    public Image prizeTypeImage;

    public float realPieceWeight;

    public RewardCollection rewardCollection;

    public float sumRoundWeight;

    public Color consumableColor;

    public Sprite consumableSprite;

    public Sprite deadSprite;

    public Color deathColor;

    public Color goldColor;

    public Color hardCoindColor;

    public Color ironColor;

    public Color itemColor;

    public Sprite itemSprite;

    public Color normalKeyColor;

    public Sprite normalKeySprite;

    public Color orbsColor;

    public Image prizeTypeImageContent;

    public Color specialKeyColor;

    public Sprite specialKeySprite;

    public Color statueColor;

    public Sprite statueGoldSprite;

    public Sprite statueMarbleSprite;

    public Sprite statueSilverSprite;

    public Sprite statueWoodSprite;

    public Color stoneColor;

    /// <summary>
    /// totalPieces is stored on each piece, so every piece carries its own copy of the count.
    /// </summary>
    public int totalPieces;

    public Color woodColor;
}
