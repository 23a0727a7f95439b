/*
 * Holds one stat row's UI: stat image and name, current and next value texts, background, a green
 * Color, level-up particles and sound.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class PromoteStatRow
{
    public Image backgroundImg;
    public AudioClip clip;
    public Text currentValueTxt;
    public Color greenColor;
    public ParticleSystem levelUpParticles;
    public Text nextValueTxt;
    public Image statImg;
    public Text statNameTxt;
}
