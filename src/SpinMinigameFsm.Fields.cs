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
}
