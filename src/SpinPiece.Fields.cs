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

    public int realPieceWeight;

    public RewardCollection rewardCollection;

    public float sumRoundWeight;
}
