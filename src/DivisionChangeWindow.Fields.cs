/*
 * Declares DivisionChangeWindow's public fields across three partial declarations: text, image and
 * canvas group references, audio clips for gaining and losing a division, ray colors, two saved
 * positions, two particle objects and a DOTween Sequence.
 */
using System;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class DivisionChangeWindow
{
    /// <summary>
    /// Like any bool field, it is false unless assigned.
    /// </summary>
    public bool closeIfBackgroundIsClicked;
    public Image divisionImage;
    public DivisionLogo divisionLogo;
    public AudioClip gainDivisionJingle;
    public LeagueEvent leagueEvent;
    public Text leagueLevelTitle;
    public AudioClip loseDivisionJingle;
    public Text mainTitle;
    public CanvasGroup medalAndTitle;
    public Text msg;
    /// <summary>
    /// A DOTween Sequence reference; it is null until one is assigned.
    /// </summary>
    public Sequence mySequence;
    public AudioClip punchClipDemote;
    public AudioClip punchClipPromote;
    public CanvasGroup title;
    public CanvasGroup touchToClaim;
    public Image yellowRays;
}

public partial class DivisionChangeWindow
{
    public Color demoteRaysColor;
    public Vector3 medalOriginalPos;
    public Color promoteRaysColor;
    public Vector3 titleOriginalPos;
}

public partial class DivisionChangeWindow
{
    public GameObject glowParticleDemoting;
    public GameObject glowParticlePromoting;
}
