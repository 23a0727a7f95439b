using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GFFGladiatorsActionWindow
{
    public AudioClip startSound;
    public ParticleSystem startParticles;
    public AudioClip endSound;
    public ParticleSystem endParticles;
    public Text bonusText;
    public GameObject defaultInfo;
    public string fromWhere;
    public List<GFFSlotUI> gladiatorListInfo;
    public CityFighter highlightFighter;
    public int minSlots;
    public Building myBuilding;
    public ScrollRect scroll;
}
