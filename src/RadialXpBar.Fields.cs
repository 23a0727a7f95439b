/*
 * Holds RadialXpBar's radial Image, current and next level, target progress with start and end
 * offsets, last animation time, a level-up sound and the experience module.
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

public partial class RadialXpBar
{
    public int currentLvl;
    public ExperienceModuleGeneric expModule;
    public float lastAnimTime;
    public AudioClip levelUp;
    public int nextLvl;
    public float offsetEnd;
    public float offsetStart;
    public Image radialBar;
    public float targetProgress;
}
