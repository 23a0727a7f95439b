/*
 * Declares ChallengeProgressUI's state: a helmet icon template and icon array, particle objects, a
 * trail, two hit sounds, an icon counter, a setup flag and the icons' original color.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class ChallengeProgressUI
{
    public AudioClip challengeWonHelmetHit;
    public int enabledIconsCounter;
    public GameObject helmetHitChallengeParticles;
    public GameObject helmetHitParticles;
    public Image helmetIconTemplate;
    public Image[] helmetsIcons;
    public TrailRenderer helmetTrail;
    public GameObject helmetTravelParticles;
    public bool isSetup;
    public AudioClip newChallengeHelmetHit;
    public Color originalIconsColor;
}
