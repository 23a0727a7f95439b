/*
 * Active boosters HUD fields: a particle system and a float time counter.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class HUDActiveBoostersComponent
{
    public ParticleSystem activeBoosterParticles;
    public float timeCounter;
}
