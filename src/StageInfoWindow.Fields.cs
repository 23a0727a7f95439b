/*
 * References for StageInfoWindow: title, back and combat buttons, a frame placeholder with combat
 * and chained-combat frames, shield sprites per stage kind, the match, the stage number and the HQ
 * level. It also declares OnStageInfoWindowOpen, a parameterless delegate type.
 */
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using UnityEngine;

public partial class StageInfoWindow
{
    public delegate void OnStageInfoWindowOpen();

    public RebornButton backButton;

    public Image eventBg;

    public Image eventShield;

    public int hqLevel;

    public bool isStage;

    public SerializableChainedMatch match;

    public int numberOfStage;

    public Text title;

    public ChainedCombatWindowFrame chainedCombatFrame;

    public Sprite chainedShield;

    public GFFMultiResourceButton combatButton;

    public CombatmWindowFrame combatFrame;

    public Sprite combatsShield;

    public Sprite defaultShield;

    public GameObject framePlaceHolder;

    public List<GameObject> garbage = new List<GameObject>();

    public Sprite hordeShield;

    public Sprite survivorShield;

    public AudioClip toCombatAudioClip;

    public MissionTitleAndDescriptionTooltupButton tooltip;
}
