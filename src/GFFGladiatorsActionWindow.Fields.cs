/*
 * Holds an action window's start and end sounds and particles, bonus text, gladiator rows, a
 * highlighted fighter, a minimum slot count, its Building and scroll.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GFFGladiatorsActionWindow
{
    public AudioClip startSound;
    public GameObject startParticles;
    public AudioClip endSound;
    public GameObject endParticles;
    public Text bonusText;
    public string fromWhere;
    public List<GFFSlotUI> gladiatorListInfo;
    public CityFighter highlightFighter;
    public int minSlots;
    public Building myBuilding;
    public ScrollRect scroll;
}
