/*
 * A statue's settings: bonus type, additive and global flags, min and max effect and chance, a
 * weights curve, orb color and size, compatible and adjacent buildings, model animation and
 * particles, its task property, and two static values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class SculptorStatue
{
    public static int POSSIBLE_VALUES_COUNT;
    public static string STATUES_ICONS_PATH;
    public bool additiveBonus;
    public List<Building> adjacentBuildings;
    public bool bonusIsGlobal;
    public BonusTypes bonusType;
    public Building[] compatibleBuildings;
    public float maxChance;
    public float maxEffect;
    public float minChance;
    public float minEffect;
    public Animation modelAnimation;
    public Animator modelAnimator;
    public ParticleSystem modelParticles;
    public OrbManager.OrbColor orbColor;
    public OrbManager.OrbSize orbSize;
    public SculptorStatueTaskProperty statueTaskProperty;
    public AnimationCurve weightsCurve;
}
