/*
 * State for TrainingBuilding: the current TaskTypes task and training task properties, two
 * level-up task property sets, the attached fighter and gladiator, and anchors. It also holds hit
 * sounds and particles, a thumbnail, and int and float arrays for max gladiators, max gladiator
 * levels and time factors.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class TrainingBuilding
{
    public bool alreadyRotated;
    public string asyncId;
    public Reborn.TaskManaging.Task<TaskTypes> currentActionTask;
    public GameObject currentAttchedFighter;
    public AbstractEntity currentGladiator;
    public Transform fighterAnchor;
    public AudioClip[] hitAudioClip;
    public GameObject hitParticles;
    public int[] maxGladiatorLevelLevels;
    public int[] maxGladiators;
    public Transform particlesAnchor;
    public GladiatorThumbnail thumbnailInstance;
    public float[] timeFactor;
    public TrainingLevelUpTraskProperty trainingLevelUpTaskPropertyDefault;
    public TrainingLevelUpTraskProperty trainingLevelUpTaskPropertyTestB;
    public Reborn.TaskManaging.TaskProperties<TaskTypes> trainingTaskProperty;
    public FighterTypes type;
}
