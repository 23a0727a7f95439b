using DG.Tweening;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Reborn.TaskManaging;

public partial class TrainingTutorial
{
    public CityFighter cachedFighter;
    public TrainingBuilding cachedTraining;
    public bool enabled;

    /// <summary>
    /// Steps reported to analytics; each is the number of the stage that raises it.
    /// </summary>
    public enum TutorialEvents
    {
        TRAINING_CENTER_TAP = 1,
        TRAINING_TAP = 2,
        TRAINING_SLOT_SELECTED = 3,
        TRAINING_SELECTED = 5,
        TRAINING_COMPLETED = 8
    }
}
