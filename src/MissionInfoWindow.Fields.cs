/*
 * Makes MissionInfoWindow abstract, so each subclass must supply GenerateMatchSnapshot for a
 * chosen difficulty. The window also holds a cost button, counter and reward modules with their
 * placeholders, an explore button, the selected mission and difficulty, and a combat audio clip.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public abstract partial class MissionInfoWindow
{
    /// <summary>
    /// Subclasses implement this to build the MatchSnapshot for the difficulty they are given.
    /// </summary>
    protected abstract MatchSnapshot GenerateMatchSnapshot(MatchDifficulties _difficulty);
}

partial class MissionInfoWindow
{
    public GFFMultiResourceButton costButton;
    public CounterCombatWindowModule counters;
    public CounterCombatWindowModule countersModule;
    public GameObject countersPlaceHolder;
    public RebornButton exploreBtn;
    public RewardsModuleWorldMapMission rewards;
    public RewardsModuleWorldMapMission rewardsModule;
    public GameObject rewardsPlaceHolder;
    /// <summary>
    /// Typed as MatchDifficulties, so it reads NORMAL (value 0) until it is set.
    /// </summary>
    public MatchDifficulties selectedDifficulty;
    public MapMission selectedMission;
    public AudioClip toCombatAudioClip;
}
