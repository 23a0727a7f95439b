/*
 * Holds a gladiator's training row: a slider and progress bar, groups for training, can-train and
 * max, power and level labels, a train time, gold label and materials for disabled states.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GFFGladiatorTrainingInfo
{
    /// <summary>
    /// A mutable bool per instance, though named like a constant.
    /// </summary>
    public bool CAN_LEVEL_UP;
    public Slider TrainingBar;
    public TrainingProgressSlider TrainingProgress;
    public GameObject canTrainGrp;
    public Image clock;
    public Material disabledMat;
    public Material disabledMatForThumbnails;
    public Text extraPower;
    public Text goldToTrainTxt;
    public Image infoImage;
    public Text levelUp;
    public GameObject maxTrained;
    public Text power;
    public GameObject powerGrp;
    public float timeToTrainInSeconds;
    public Text timeToTrainTxt;
    public GameObject trainingGrp;
}
