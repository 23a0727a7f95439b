/*
 * Round state for SpinController: the current round and retry count with their limits, templates
 * for pieces, glows and separators alongside lists of them, a curve keyed by retry, and a reward
 * generator.
 */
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

    public List<SpinPieceGlow> roundSpinGlowPieces = new List<SpinPieceGlow>();

    public List<SpinPiece> roundSpinPieces = new List<SpinPiece>();

    public List<GameObject> separatorList = new List<GameObject>();

    public SpinPieceGlow spinPieceGlowTemplate;

    public SpinPiece spinPieceTemplate;

    public AnimationCurve deadReductionChancesByRetry;

    public ChestRewardGenerator rewardGenerator;

    public GameObject separator;
}
