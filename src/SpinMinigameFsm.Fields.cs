/*
 * Fields of SpinMinigameFsm and its five state classes: idle, running, slowing down, end round and
 * game over. Each state holds a private back reference to the owner. The owner keeps the wheel's
 * shared values, such as velocity, top velocity, a sign, running time and a desired angle, plus
 * sounds, animations and the FSM. The idle state keeps swipe tracking data, the running state a
 * minimum and maximum time, and the slowing-down state a curve, end angle and time to finish.
 */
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

    /// <summary>
    /// Created empty, so collected rewards can be added without a null check.
    /// </summary>
    public List<RewardCollection> rewardsCollected = new List<RewardCollection>();

    public RewardsRegistry rewardsRegistryCollected;

    public Animation spinAnimation;

    public AudioClip awningSound;

    public AudioClip failSound;

    public SpinController spinController;

    public AudioClip winSound;

    public SpinArrowController arrowController;

    public SpinMinigameFsmIdleState idleState;

    public SpinMinigameFsmRunningState runningState;

    public SpinMinigameFsmSlowingDownState slowingDown;

    public SpinMinigameFsmEndRoundState endRoundState;

    public SpinMinigameFsmGameOverState gameOverState;

    public partial class SpinMinigameFsmEndRoundState
    {
        private SpinMinigameFsm myOwner;
    }

    public partial class SpinMinigameFsmIdleState
    {
        /// <summary>
        /// Static, so one value is shared by every idle state instance.
        /// </summary>
        private static float MAX_SWIPE_DIST;

        private SpinMinigameFsm myOwner;

        public float InactiveTime;

        public float inertiaMultiplier;

        public float minDistanceToSpinWheel;

        private float Counter;

        private bool tutorialShown;

        private Vector2 startPos;

        private Vector2 lastTouchPosition;

        private Vector2 touch0Position;

        private Vector2 traslation;

        private Vector2 inertiaTraslation;

        private Vector2[] vectorsForInertia;

        private int currentIndex;
    }

    public partial class SpinMinigameFsmRunningState
    {
        private SpinMinigameFsm myOwner;

        public float minTimeRunning;

        public float maxTimeRunning;

        public AudioClip runningSound;
    }

    public partial class SpinMinigameFsmSlowingDownState
    {
        private SpinMinigameFsm myOwner;

        public AnimationCurve animationCurve;

        public AudioClip slowingDownSound;

        private float endAngle;

        private float timeToFinish;
    }

    public float runningTime;

    public Transform spinTransform;

    public float topVelocity;

    public float velocity;

    public int velocitySing;
}
