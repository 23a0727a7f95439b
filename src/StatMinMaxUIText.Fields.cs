/*
 * A Text and a level-up particle system.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class StatMinMaxUIText
{
    public ParticleSystem levelUpParticles;
    public Text text;
}
