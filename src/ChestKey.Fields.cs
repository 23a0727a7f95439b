/*
 * Holds ChestKey's appear and consume sounds, appear particles, and a DOTween Sequence for the
 * appearance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

partial class ChestKey
{
    public AudioClip appearClip;
    public GameObject appearParticles;
    public Sequence appearSequence;
    public AudioClip consumeKey;
}
