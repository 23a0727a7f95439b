/*
 * Fields of the infirmary: currentGladiator, heal particles, and the maxGladiatorsHealing and
 * timeFactor arrays.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class Infirmary
{
    public CityFighter currentGladiator;
    public ParticleSystem healParticles;
    public int[] maxGladiatorsHealing;
    public float[] timeFactor;
}
