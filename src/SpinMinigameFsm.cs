/*
 * Runs a spin-wheel minigame as a state machine. In the idle state a horizontal swipe sets the
 * spin speed and direction and picks a target angle. The running state works out a spin time and
 * passes straight to the slowing-down state, whose coroutine turns the wheel onto that angle and
 * then enters the end-round state. The end-round state finds the piece under that angle and
 * handles it as a reward or a dead piece. A character button press then advances the spin
 * controller's round and either returns to idle or finishes the game. Init must run first, because
 * it builds the state machine, the lists and the component references that the states reach
 * through their owner.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class SpinMinigameFsm : MonoBehaviour
{
    /// <summary>
    /// The events are static, so listeners subscribe without an instance reference and stay
    /// attached until they unsubscribe themselves.
    /// </summary>
    public static event Action<SpinPiece> OnRewardCollected;

    public static event Action OnDeadCollected;

    public static event Action<int> OnNewRoundGenerated;

    public static event Action OnGeneratingRound;

    public static event Action OnSpinStartRunning;

    public static event Action OnMiniGameFinished;

    /// <summary>
    /// Set in Init rather than on creation, so it stays null until Init runs; it is cleared when
    /// the object is destroyed.
    /// </summary>
    public static SpinMinigameFsm Instance { get; private set; }

    private void OnDestroy()
    {
        Instance = null;
    }

    public void Init()
    {
        Instance = this;

        fsm = FSM.CreateFSM(this);
        // Every state must be registered here before any ChangeState to it; StartMinigame then
        // enters idle.
        fsm.AddFSMState(idleState, runningState, slowingDown, endRoundState, gameOverState);
        rewardsCollected = new List<RewardCollection>();
        rewardsRegistryCollected = new RewardsRegistry();

        // The Animation and AudioSource must sit on this same GameObject, since the states play
        // clips and sounds through these references.
        spinAnimation = GetComponent<Animation>();
        audioSource = GetComponent<AudioSource>();

        spinController.Init();
    }

    private void OnEnable()
    {
        // Tied to enable and disable, so a disabled minigame ignores character button presses.
        SpinCharacterController.OnButtonPressed += HandleCharacterPressButton;
    }

    private void OnDisable()
    {
        SpinCharacterController.OnButtonPressed -= HandleCharacterPressButton;
    }

    public void StartMinigame()
    {
        fsm.ChangeState(idleState);
    }

    /// <summary>
    /// Finds the piece whose angular range contains the target angle chosen at swipe time, then
    /// ends the game on a dead piece or records the piece's reward and raises OnRewardCollected.
    /// </summary>
    public void AddPieceReward()
    {
        List<SpinPiece> l_spinnerPieces = spinController.GetSpinPieces();
        RewardCollection l_rewardCollected = null;
        float l_headCutterAngle = desireAngle;

        foreach (SpinPiece l_piece in l_spinnerPieces)
        {
            // The upper bound is inclusive and the lower bound exclusive. For a piece spanning 90
            // down to 45, an angle of 60 or 90 matches, but 45 does not.
            if (l_headCutterAngle <= l_piece.initRadialPos && l_headCutterAngle > l_piece.finalRadialPos)
            {
                if (l_piece.prize.isDead)
                {
                    SoundManager.Instance.Play2DSound(failSound, SoundManager.SoundMangerAudiomixers.FX);
                    // The round index is reported one-based.
                    EventTracker.Instance.SpinRouletteEvent(spinController.actualRound + 1, "Dead", spinController.actualRetrys);
                    DeadPieceCollected();
                }
                else
                {
                    l_rewardCollected = l_piece.rewardCollection;
                    rewardsCollected.Add(l_rewardCollected);
                    EventTracker.Instance.SpinRouletteEvent(spinController.actualRound + 1, l_rewardCollected.rewardType.ToString(), spinController.actualRetrys);
                    SoundManager.Instance.Play2DSound(winSound, SoundManager.SoundMangerAudiomixers.FX);
                    OnRewardCollected?.Invoke(l_piece);
                }
                // The first matching piece wins. If no piece contains the angle, nothing is
                // recorded and the state does not change.
                break;
            }
        }
    }

    public void EndMinigame()
    {
        fsm.ChangeState(gameOverState);
    }

    public void GoToNextRound()
    {
        // Only raises the event; the round itself advances in NextRoundCoroutine after a character
        // button press.
        OnGeneratingRound?.Invoke();
    }

    private void HandleCharacterPressButton()
    {
        // Started by method name, so renaming NextRoundCoroutine breaks this call without a
        // compile error.
        StartCoroutine("NextRoundCoroutine");
    }

    private IEnumerator NextRoundCoroutine()
    {
        spinAnimation.clip = spinAnimation.GetClip("Deploy_Awning");

        spinAnimation["Deploy_Awning"].speed = 1;
        spinAnimation.Play();
        SoundManager.Instance.Play2DSound(awningSound, SoundManager.SoundMangerAudiomixers.FX);
        // Waits half the clip length, 1 second for a 2-second clip, so the round changes midway
        // through the awning animation.
        yield return new WaitForSeconds(spinAnimation.clip.length / 2);

        colourDecoration.SetActive(false);

        spinController.NextRound();

        // Checked after NextRound, so advancing into the final round ends the game instead of
        // returning to idle.
        if (!spinController.IsFinalRound())
        {
            fsm.ChangeState(idleState);
            if (OnNewRoundGenerated != null)
                OnNewRoundGenerated(spinController.actualRound);
        }
        else
        {
            spinController.ClearSpin();
            fsm.ChangeState(gameOverState);
            colourDecoration.gameObject.SetActive(true);

            if (OnMiniGameFinished != null)
                OnMiniGameFinished();
        }
    }

    //Call when the head cutter hit a decoy piece
    public void DeadPieceCollected()
    {
        // Changes state before notifying, so listeners already see the game-over state.
        fsm.ChangeState(gameOverState);

        if (OnDeadCollected != null)
            OnDeadCollected();
    }

    public void LosePrizes()
    {
        spinAnimation.clip = spinAnimation.GetClip("Spin_Halloween_1_Idle");
        spinAnimation["Deploy_Awning"].speed = 1;
        spinAnimation.Play();

        // Empties the collected rewards; the registry is replaced only if one already exists.
        if (rewardsCollected != null)
            rewardsCollected.Clear();

        if (rewardsRegistryCollected != null)
            rewardsRegistryCollected = new RewardsRegistry();
    }

    public RewardsRegistry GetRewardRegistryCollected()
    {
        // Rebuilt from the collected list on every call, so the result always matches the current
        // rewards and replaces any registry returned earlier.
        rewardsRegistryCollected = new RewardsRegistry();
        rewardsRegistryCollected.RegisterFixedRewardsHelper(rewardsCollected.ToArray());
        return rewardsRegistryCollected;
    }

    #region FSM

    [Serializable]
    public partial class SpinMinigameFsmEndRoundState : FSM.FSMState
    {
        public override void Init()
        {
            myOwner = owner as SpinMinigameFsm;
        }

        public override void Enter(Hashtable _parameters = null)
        {
            base.Enter(_parameters);
            myOwner.spinAnimation.clip = myOwner.spinAnimation.GetClip("Spin_Halloween_1_Idle");
            myOwner.spinAnimation.Play();

            myOwner.audioSource.Stop();
            // Reward resolution happens here, once SpinWheel has finished and moved the machine
            // into this state.
            myOwner.AddPieceReward();
        }

        public override void Exit(FSM.FSMState _nextState)
        {
            base.Exit(_nextState);
        }
    }

    [Serializable]
    public class SpinMinigameFsmGameOverState : FSM.FSMState
    {
        /// <summary>
        /// Unlike the other states it caches no owner; game over does nothing beyond the base
        /// state.
        /// </summary>
        public override void Init()
        {
        }

        public override void Enter(Hashtable _parameters = null)
        {
            base.Enter(_parameters);
        }

        public override void Exit(FSM.FSMState _nextState)
        {
            base.Exit(_nextState);
        }
    }

    [Serializable]
    public partial class SpinMinigameFsmIdleState : FSM.FSMState
    {
        static SpinMinigameFsmIdleState()
        {
            // Swipe distance used to normalise strength; the averaged delta's x is compared
            // against it.
            MAX_SWIPE_DIST = 100;
        }

        public static event Action OnInactiveTimeReached;

        public override void Init()
        {
            myOwner = owner as SpinMinigameFsm;
        }

        public override void Enter(Hashtable _parameters = null)
        {
            startPos = Vector2.zero;
            // A fresh 30-slot buffer on each entry drops any swipe data left from the previous
            // round.
            vectorsForInertia = new Vector2[30];
            Counter = 0;
            tutorialShown = false;
            base.Enter(_parameters);
        }

        public override void Update()
        {
            base.Update();

            Counter += Time.deltaTime;

            // tutorialShown makes the inactivity event fire at most once per entry into idle.
            if (Counter > InactiveTime && !tutorialShown)
            {
                tutorialShown = true;
                if (OnInactiveTimeReached != null)
                    OnInactiveTimeReached();
            }

            if (Input.touchCount > 0)
            {
                // Only the first touch drives the wheel.
                Touch touch0 = Input.touches[0];

                switch (touch0.phase)
                {
                    case TouchPhase.Began:
                        startPos = touch0.position;
                        lastTouchPosition = startPos;
                        break;
                    case TouchPhase.Moved:
                        touch0Position = touch0.position;
                        traslation = touch0Position - lastTouchPosition;
                        // Ring buffer: after 30 moves it overwrites the oldest delta, so the
                        // inertia reflects only the most recent movement.
                        vectorsForInertia[currentIndex] = traslation * inertiaMultiplier;
                        currentIndex = (currentIndex + 1) % vectorsForInertia.Length;
                        lastTouchPosition = touch0Position;
                        break;
                    case TouchPhase.Ended:
                        inertiaTraslation = GetInertiaTraslation();

                        // Only horizontal movement counts; vertical swipe motion is ignored.
                        float l_numForRotation = inertiaTraslation.x;
                        // An average x of -150 gives 1.5, capped to 1; an x of 40 gives 0.4.
                        float l_normalizeFactor = Mathf.Abs(l_numForRotation) / MAX_SWIPE_DIST;

                        if (l_normalizeFactor > 1)
                            l_normalizeFactor = 1;

                        // Below the cap this means |x| >= minDistanceToSpinWheel. With a minimum
                        // of 20, an average x of 15 gives 0.15 < 0.2, so the wheel does not spin.
                        if (l_normalizeFactor >= minDistanceToSpinWheel / MAX_SWIPE_DIST)
                        {
                            if (l_numForRotation < 0)
                            {
                                myOwner.velocitySing = -1;
                            }
                            else
                            {
                                myOwner.velocitySing = 1;
                            }

                            myOwner.arrowController.ChangeAnimationDirection(myOwner.velocitySing);

                            // The velocity carries the direction sign, with magnitude topVelocity
                            // scaled by swipe strength.
                            myOwner.velocity = myOwner.topVelocity * l_normalizeFactor * myOwner.velocitySing;
                            StartRunning();
                        }
                        // The buffer is cleared whether or not the swipe started a spin, so the
                        // next swipe starts from nothing.
                        ClearInertia();
                        break;
                    default:
                        break;
                }
            }
        }

        public override void Exit(FSM.FSMState _nextState)
        {
            base.Exit(_nextState);
        }

        private void StartRunning()
        {
            // The stopping angle is fixed before the wheel moves; SpinWheel and AddPieceReward
            // both read it later.
            myOwner.desireAngle = myOwner.spinController.GenerateAndGetRewardAngle();
            myOwner.fsm.ChangeState(myOwner.runningState);
        }

        /// <summary>
        /// Averages the buffered deltas that are effectively non-zero; for example, (10,0) and
        /// (20,0) give (15,0). An average shorter than 0.02 counts as no swipe.
        /// </summary>
        protected Vector2 GetInertiaTraslation()
        {
            Vector2 l_result = Vector2.zero;

            Vector2 l_acumulatedVector = Vector2.zero;
            int l_numberOfValidVectors = 0;

            for (int i = 0; i < vectorsForInertia.Length; i++)
            {
                Vector2 l_traslationVector = vectorsForInertia[i];
                if (l_traslationVector != Vector2.zero)
                {
                    if (l_traslationVector.sqrMagnitude > 0.000001f)
                    {
                        l_acumulatedVector += l_traslationVector;
                        l_numberOfValidVectors++;
                    }
                }
            }

            if (l_numberOfValidVectors > 0)
            {
                l_result = l_acumulatedVector / l_numberOfValidVectors;
                if (l_result.magnitude < 0.02f)
                    l_result = Vector2.zero;
            }
            return l_result;
        }

        private void ClearInertia()
        {
            currentIndex = 0;

            for (int i = 0; i < vectorsForInertia.Length; i++)
            {
                vectorsForInertia[i] = Vector3.zero;
            }

            inertiaTraslation = Vector3.zero;
        }
    }

    [Serializable]
    public partial class SpinMinigameFsmRunningState : FSM.FSMState
    {
        public override void Init()
        {
            myOwner = owner as SpinMinigameFsm;
        }

        public override void Enter(Hashtable _parameters = null)
        {
            base.Enter(_parameters);

            // Speeds up the arrow animation while the wheel spins.
            myOwner.arrowController.ChangeAnimationSpeed(3);
            myOwner.spinAnimation.clip = myOwner.spinAnimation.GetClip("Spin_Halloween_1_Shake");
            myOwner.spinAnimation["Spin_Halloween_1_Shake"].speed = 1;
            myOwner.spinAnimation.Play();

            myOwner.audioSource.clip = runningSound;
            myOwner.audioSource.Play();

            if (OnSpinStartRunning != null)
                OnSpinStartRunning();

            myOwner.runningTime = CalculateSpinTime(myOwner.velocity);

            // The running state only sets up sound, animation and duration, then hands over at
            // once, so its Update does no work.
            ChangeState(myOwner.slowingDown);
        }

        public override void Update()
        {
            base.Update();
        }

        public override void Exit(FSM.FSMState _nextState)
        {
            base.Exit(_nextState);
        }

        protected float CalculateSpinTime(float velocity)
        {
            float l_newTime = 0;

            // The result never falls below minTimeRunning. With a maximum of 6, a minimum of 2 and
            // half of topVelocity, the time is 3.
            l_newTime = Mathf.Max(minTimeRunning, maxTimeRunning * (velocity / myOwner.topVelocity));
            return l_newTime;
        }
    }

    [Serializable]
    public partial class SpinMinigameFsmSlowingDownState : FSM.FSMState
    {
        public override void Init()
        {
            myOwner = owner as SpinMinigameFsm;
        }

        public override void Enter(Hashtable _parameters = null)
        {
            base.Enter(_parameters);

            myOwner.audioSource.clip = slowingDownSound;
            myOwner.audioSource.Play();

            //Finish Angle
            endAngle = myOwner.desireAngle;
            // Rounding makes 360 * _time a whole number of turns, so the wheel lands exactly on
            // the stop angle; a running time of 2.6 becomes 3.
            timeToFinish = Mathf.Round(myOwner.runningTime);

            myOwner.StartCoroutine(SpinWheel(Mathf.Abs(timeToFinish), endAngle));
        }

        public override void Update()
        {
            base.Update();
        }

        public override void Exit(FSM.FSMState _nextState)
        {
            base.Exit(_nextState);
        }

        private IEnumerator SpinWheel(float _time, float _stopAngle)
        {
            float l_degreesWant = 0;
            float l_accumulatedTime = 0;
            // SpinWheel uses its time argument both as seconds and as whole turns. With time 3,
            // stop 90 and start 30, the forward target is 1080 + 90 - 30 = 1140. The reverse
            // target is -(1080 + 270 - 30) = -1320.
            float l_startingAngle = myOwner.spinTransform.eulerAngles.y;
            float l_extraDegreesToAdd = 0;

            if (myOwner.velocitySing == 1)
            {
                l_degreesWant = 360 * _time + _stopAngle;
                l_degreesWant -= l_startingAngle;
            }
            else
            {
                l_degreesWant = 360 * _time + (360 - _stopAngle);
                l_degreesWant -= l_startingAngle;
                l_degreesWant = -l_degreesWant;
            }

            while (l_accumulatedTime < _time)
            {
                // Direction 1 or -1 for each Start
                l_extraDegreesToAdd = l_degreesWant * animationCurve.Evaluate(l_accumulatedTime / _time) * myOwner.velocitySing;
                myOwner.spinTransform.localEulerAngles = new Vector3(0, myOwner.velocitySing * (l_extraDegreesToAdd + l_startingAngle), 0);

                l_accumulatedTime += Time.deltaTime;
                yield return null;
            }

            // Snaps to the exact end angle whatever the curve's last sample was. Forward gives
            // 1140 + 30 = 1170, which is 90 mod 360; reverse gives -1320 - 30 = -1350, which is
            // also 90 mod 360.
            myOwner.spinTransform.localEulerAngles = new Vector3(0, l_degreesWant + l_startingAngle * myOwner.velocitySing, 0);
            // Entering end round resolves the reward for the angle just reached.
            myOwner.fsm.ChangeState(myOwner.endRoundState);
        }
    }

    #endregion FSM
}
