/*
 * Holds a city fighter's fields: a look-at switch and target with IK weights, a training flag and
 * coroutine, a weight and pitch multiplier, a hit effects container, and private animator,
 * notifier and city fighter.
 */
using DG.Tweening;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Reborn.TaskManaging;

public partial class FighterCityController
{
    public bool allowLookAt;
    public bool alreadyTraining;
    private AnimationNotifier animationNotifier;
    public float currentWeight;
    public float defaultPitchMultiplier = 1f;
    public FXHitContainerCity fxContainer;
    public Vector4 ikWeights;
    public Transform lookAtTarget;
    private Animator myAnimator;
    private CityFighter myCityFighter;
    public Coroutine trainingCoroutine;
}
