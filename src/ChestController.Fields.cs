/*
 * Configures a ChestController: its button, renderer, notifier and plane, objects to disable when
 * open, particles and sounds for hit, idle and open, the idle animation name, an output mixer and
 * behavior flags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class ChestController
{
    public ChestAnimationNotifier animationNotifier;
    public RebornButton button;
    public GameObject chestRenderer;
    public GameObject[] disableWhenOpen;
    public GameObject hitParticles;
    public AudioClip hitSound;
    public string idleAnimationName;
    public AudioClip idleSound;
    public SoundManager.SoundMangerAudiomixers mixerToOutputSound;
    public bool muteChestSound;
    public bool openAutomatically;
    public GameObject openChestparticles;
    public AudioClip openSound;
    public GameObject plane;
    public bool worldMapMode;
}
