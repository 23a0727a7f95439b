using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class SpinMinigameFsm
{
    public AudioSource audioSource;

    public GameObject colourDecoration;

    public float desireAngle;

    public FSM fsm;

    public List<RewardCollection> rewardsCollected;

    public RewardsRegistry rewardsRegistryCollected;

    public ParticleSystem spinAnimation;

    public AudioClip awningSound;

    public AudioClip failSound;

    public SpinController spinController;

    public AudioClip winSound;
}
