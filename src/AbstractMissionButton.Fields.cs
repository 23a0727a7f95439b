/*
 * Holds the references of a mission button: its button, show and hide clips, mission data, mission
 * type and a scale vector.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class AbstractMissionButton
{
    public RebornButton btn;
    public AudioClip hideClip;
    public SerializableLiveEvent liveEvent;
    public Vector3 localScale;
    public MapMission mapMission;
    public MatchTypes missionType;
    public AudioClip showClip;
}
