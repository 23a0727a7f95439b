using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class SpinController
{
    public int actualRetrys;

    public int actualRound;

    public int maxRounds;

    public int roundRetries;

    public List<SpinPieceGlow> roundSpinGlowPieces;

    public List<SpinPiece> roundSpinPieces;

    public List<GameObject> separatorList;

    public SpinPieceGlow spinPieceGlowTemplate;

    public SpinPiece spinPieceTemplate;

    public AnimationCurve deadReductionChancesByRetry;

    public ChestRewardGenerator rewardGenerator;

    public GameObject separator;
}
