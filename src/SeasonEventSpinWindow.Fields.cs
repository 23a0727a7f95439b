/*
 * References for the season spin minigame window: collect, finish, retry and start-spin buttons,
 * reward and round component lists with their content parents and templates, special round texts
 * and particles, the spin character and state machine, a tutorial hand, a yes/no window, two
 * sounds, and the spin and retry costs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class SeasonEventSpinWindow
{
    public RebornButton collectButton;

    public RebornButton finishButton;

    /// <summary>
    /// Both component lists start empty rather than null.
    /// </summary>
    public List<SpinRewardsComponent> rewardsComponentList = new List<SpinRewardsComponent>();

    public Transform rewardsContent;

    public List<SpinRoundComponent> roundsComponentList = new List<SpinRoundComponent>();

    public Transform roundsContent;

    public Image selectedRewardImage;

    public ParticleSystem specialRoundFinishedParticle;

    public Text specialRoundNumber;

    public Text specialSuperRoundNumber;

    public SpinCharacterController spinCharacterController;

    public int spinCost;

    public Image spinCostTextX;

    public SpinMinigameFsm spinMinigameFsm;

    public GameObject tutorialHand;

    public AudioClip confettiSound;

    public YesNoWindow miniGameYesNoWindow;

    public GFFBuyHardButton retryButton;

    public int[] retryCosts;

    public AudioClip rewardAnimationClip;

    public SpinRoundComponent specialRoundsComponent;

    public SpinRewardsComponent spinRewardTemplate;

    public SpinRoundComponent spinRoundComponent;

    public GFFMultiResourceButton startSpinButton;
}
