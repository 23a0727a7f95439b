/*
 * Three nested fighter states drive a fighter through the end of a manual skill, lying on the
 * ground, and dying. ExecuteManualAction runs a coroutine that waits for the skill animation to
 * start and for the fighter to be idle or grounded, then either selects a new target or goes idle;
 * a version counter lets Exit end that wait. GroundedState sets the ground animation on Enter and
 * stands up on a turn step for its side, running queued callbacks when the animator reports the
 * stand-up time. DeathState picks a death animation from the previous state and attack type; when
 * a pushed fighter hits a wall, it snaps it there and plays the animation later from Update.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using Settworks.Hexagons;
using DG.Tweening;
using VALVAVEL;
using Random = UnityEngine.Random;
using VALVAVEL.Utils;
using GameSparks.Core;
using System.Linq;

public abstract partial class AbstractFighter : MonoBehaviour, ITurnTarget
{
    public partial class ExecuteManualAction : CommonFighterState
    {
        /// <summary>
        /// Sets the wait limit used in ExitWhenSkillAnimationEnds and the time in state after which
        /// Update forces an exit.
        /// </summary>
        static ExecuteManualAction()
        {
            MAX_TIME_WAITING_ANIMATION_STARTS = 0.5f;
            SECURITY_TIME_BEFORE_EXIT = 10;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void ChangeToNextState()
        {
            // Unlike the coroutine, this does not check whose turn it is: a non-interrupted exit
            // always goes to target selection.
            if (interrupted)
            {
                myOwner.ChangeStateToIdle();
            }
            else
            {
                myOwner.ChangeStateSelectingTarget();
            }
        }

        /// <summary>
        /// Bumped on every Exit. A running wait coroutine compares it with the value it captured at
        /// start, so a wait from an earlier visit to this state cannot change the state.
        /// </summary>
        private int skillAnimationWaitVersion;

        [MethodImpl(MethodImplOptions.NoInlining)]
        IEnumerator ExitWhenSkillAnimationEnds()
        {
            int startedVersion = skillAnimationWaitVersion;
            AnimatorStateInfo info = myOwner.MyAnimator.GetCurrentAnimatorStateInfo(0);
            // Polls layer 0 once per frame until a state with the skills tag plays or the
            // accumulated wait reaches MAX_TIME_WAITING_ANIMATION_STARTS. For example, if the tag
            // never shows, the loop gives up once the summed deltaTime reaches 0.5.
            while (info.tagHash != skillsStatesTagHash && timeWaitingAnimationStarts < MAX_TIME_WAITING_ANIMATION_STARTS)
            {
                yield return new WaitForEndOfFrame();
                timeWaitingAnimationStarts += Time.deltaTime;
                info = myOwner.MyAnimator.GetCurrentAnimatorStateInfo(0);
            }

            // Keeps waiting while the fighter is neither idle nor grounded, so a fighter knocked
            // down mid-skill ends the wait as soon as it is grounded.
            while (!myOwner.IsIdle() && !myOwner.IsGrounded())
            {
                yield return new WaitForEndOfFrame();
            }

            // The state was left while waiting; whatever state is current now decides what
            // comes next.
            if (startedVersion != skillAnimationWaitVersion)
            {
                yield break;
            }

            //Check if the character is supposed to still do stuff
            if (myOwner.IsMyTurn() && !interrupted)
            {
                myOwner.ChangeStateSelectingTarget();
            }
            else
            {
                // Goes idle only if this state is still current, so a state entered meanwhile is
                // not overridden.
                if (fsm.GetCurrentState() == myOwner.executeManualAction)
                {
                    myOwner.ChangeStateToIdle();
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Exit(FSM.FSMState _nextState)
        {
            base.Exit(_nextState);
            // These handlers and the version bump undo what this state's entry set up, so leaving
            // the state also stops the pending wait.
            ActionController.OnActionFinishes -= ExitWhenActionEnds;
            myOwner.OnAttackReceived -= MyOwner_OnAttackReceived;
            skillAnimationWaitVersion++;
            // The argument is a new iterator instance, not the one that was started; the version
            // bumped above is what ends that one.
            myOwner.StopCoroutine(ExitWhenSkillAnimationEnds());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Update()
        {
            base.Update();
            // A safety exit for actions that never report completion. interrupted is set before
            // ChangeToNextState, so this path always ends in idle.
            if (automaticSecurityExit && fsm.GetTimeInCurrentState() > SECURITY_TIME_BEFORE_EXIT)
            {
                ActionController.CancelAction();
                interrupted = true;
                ChangeToNextState();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Interrupt(ITurnTarget _who)
        {
            base.Interrupt(_who);
            // Read by ChangeToNextState and by the wait coroutine, making both of them go idle
            // instead of selecting a target.
            interrupted = true;
        }
    }

    [Serializable]
    public partial class GroundedState : CommonFighterState
    {
        static GroundedState()
        {
            // The trigger starts the stand-up animation. The state name is matched against
            // custom-time notifications to tell when standing up has played.
            STAND_UP_TRIGGER_NAME = "standUp";
            STAND_UP_STATE_NAME = "StandUp";
        }

        /// <summary>
        /// Cleared on Enter and set once the animation notifier reports the fighter touching the
        /// ground.
        /// </summary>
        public bool GroundHit { get; private set; }

        /// <summary>
        /// True from the stand-up trigger until the animator's custom-time notification arrives. It
        /// stops a second trigger from firing while one is already playing.
        /// </summary>
        public bool StandingUp { get; protected set; }

        /// <summary>
        /// Callbacks gathered by StandUpAndGoToIdle. They run and are cleared only after a
        /// non-interrupted stand-up completes, and are also cleared on each Enter.
        /// </summary>
        List<Action> standUpCallbacks = new List<Action>();

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Enter(Hashtable _parameters)
        {
            base.Enter(_parameters);
            interrupted = false;
            GroundHit = false;
            StandingUp = false;
            // Selects the ground death index and the ground idle, then fires the hit trigger so
            // the fighter plays its knock-down.
            myOwner.MyAnimator.SetInteger(myOwner.animationSelectorParameter, (int)DEATH_INDEXS.GROUND);
            myOwner.MyAnimator.SetInteger(myOwner.animationSelectionIdleParamater, (int)IDLE_ANIMATIONS.Ground);
            myOwner.MyAnimator.SetTrigger(hitTriggerName);
            TurnsManager.OnTurnStepStarts += TurnsManager_OnTurnStepStarts;
            myOwner.AnimationNotifier.RegistreHitGroundCallback(HitGroundCallback);
            CombatManager.Instance.SkillsManager.OnSkillApplied += OnSkillApplied;
            standUpCallbacks.Clear();
            EnterDone();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Exit(FSM.FSMState _nextState)
        {
            base.Exit(_nextState);
            TurnsManager.OnTurnStepStarts -= TurnsManager_OnTurnStepStarts;
            // This subscription is only added by StandUpAndGoToIdle, so removing it here covers an
            // Exit while a stand-up is pending.
            BehaviourStateNotification.onCustomTime -= AnimatorOnCustomTime;
            CombatManager.Instance.SkillsManager.OnSkillApplied -= OnSkillApplied;
            StandingUp = false;
            if (_nextState == myOwner.executeManualAction)
            {
                //We reset the idle animation if not the character won't come to the idle state
                ResetIdleAnimation();
                // Clears a stand-up trigger that was set but not consumed, so it cannot fire later
                // inside the manual action.
                myOwner.MyAnimator.ResetTrigger(STAND_UP_TRIGGER_NAME);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void StandUpAndGoToIdle(Action _callback = null)
        {
            // The callback is queued even when a stand-up is already running, so every caller is
            // notified once that single stand-up finishes.
            standUpCallbacks.Add(_callback);
            if (StandingUp)
            {
                return;
            }
            myOwner.MyAnimator.SetTrigger(STAND_UP_TRIGGER_NAME);
            StandingUp = true;
            BehaviourStateNotification.onCustomTime += AnimatorOnCustomTime;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Interrupt(ITurnTarget _who)
        {
            base.Interrupt(_who);
            // Only an interrupt by this fighter counts. It restores the normal idle and drops the
            // pending trigger, and AnimatorOnCustomTime will then skip going to idle.
            if (_who == myOwner)
            {
                interrupted = true;
                ResetIdleAnimation();
                myOwner.MyAnimator.ResetTrigger(STAND_UP_TRIGGER_NAME);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void AnimatorOnCustomTime(string _stateName, Animator _animator)
        {
            // The notification is shared by all animators, so events from other fighters are
            // ignored.
            if (_animator != myOwner.MyAnimator)
            {
                return;
            }

            // The idle selector is reset only for the stand-up state, but StandingUp is cleared
            // for any custom-time event from this animator.
            if (_stateName == STAND_UP_STATE_NAME)
            {
                ResetIdleAnimation();
            }

            StandingUp = false;
            // When interrupted, the queued callbacks stay in the list and are not run.
            if (interrupted)
            {
                return;
            }
            // The state change happens before the callbacks run, so they see the fighter already
            // idle.
            myOwner.ChangeStateToIdle();

            foreach (Action cb in standUpCallbacks)
            {
                cb.InvokeSafe();
            }
            standUpCallbacks.Clear();
            ResetIdleAnimation();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void TurnsManager_OnTurnStepStarts(ITurnTarget _target)
        {
            // Any turn step for a target on the same side makes the fighter stand up. A repeat
            // while it is already standing only queues a null callback.
            if (_target.IsPlayer == myOwner.IsPlayer)
            {
                StandUpAndGoToIdle();//we can also stand up when swap happens
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void HitGroundCallback()
        {
            GroundHit = true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void ResetIdleAnimation()
        {
            IDLE_ANIMATIONS idleAnimation = myOwner.GetIdleAnimation(true);
            myOwner.MyAnimator.SetInteger(myOwner.animationSelectionIdleParamater, (int)idleAnimation);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void OnSkillApplied(SkillScriptableObject _skill, ActionController _action, bool _isDuplicated, bool _interrupted, bool _inmediate)
        {
            // An immediate skill by this fighter skips the stand-up animation and sends it
            // straight to idle.
            if (_action.Executer == myOwner)
            {
                if (_inmediate)
                {
                    ResetIdleAnimation();
                    myOwner.ChangeStateToIdle();
                }
            }
        }
    }

    [Serializable]
    public partial class DeathState : CommonFighterState
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Enter(Hashtable _parameters)
        {
            base.Enter(_parameters);

            // Front is the fallback when no other branch picks an animation.
            DIE_ANIMATIONS animName = DIE_ANIMATIONS.Front;

            if (_parameters.ContainsKey("who"))
            {
                //Add kill if possible
                AbstractFighter killer = _parameters["who"] as AbstractFighter;
                if (killer != null)
                {
                    killer.Kills++;
                }
            }

            bool silently = false;
            // When silently is true, the death animation is not triggered here, though the turn
            // removal and effects below still run.
            if (_parameters.ContainsKey("silently"))
            {
                silently = (bool)_parameters["silently"];
            }

            // Banners return here before the turn removal, the collider change and the death
            // effects.
            if (myOwner.m_isBanner) // Banderines
                return;
			
            AttackTypes attackType = AttackTypes.NORMAL;
            // A fighter that was grounded always plays the ground death, and attackType stays
            // NORMAL for the death effects.
            if (fsm.GetPreviousState() == myOwner.groundedState)
            {
                animName = DIE_ANIMATIONS.Ground;
            }
            else
            {
                if (_parameters.Contains("attackType"))
                {
                    attackType = (AttackTypes)(_parameters["attackType"]);
                    // A memorable death skips the custom animation choice here and the die trigger
                    // below, then is reset to None.
                    if (myOwner.MemorableDeathReceiver == MEMORABLE_DEATHS.None)
                    {
                        waitingToReachWall = false;
                        // No stored attack result counts as zero pushed cells, which rules out the
                        // pushed animation.
                        int pushedCells = myOwner.pushedState.LastAttackResult != null ? myOwner.pushedState.LastAttackResult.pushedCells : 0;

                        //If closer, pushed animation
                        if (fsm.GetPreviousState() == myOwner.pushedState && pushedCells > 0)
                        {
                            animName = DIE_ANIMATIONS.Pushed;

                            HexCoord currentHex = HexCoord.AtPosition(myOwner.transform.position);

                            Vector3 characterRotation = myOwner.MyTransform.localEulerAngles;
                            // The hex one step behind the fighter's facing is the push
                            // destination; facing (1,0) gives current minus (1,0).
                            Vector2 dirVector = GFFGrid.GetHexForwardDirection(characterRotation.y, 0f);

                            //Calculate direction to POINT
                            HexCoord hexDir = new HexCoord((int)dirVector.x, (int)dirVector.y);
                            HexCoord destinhex = currentHex - hexDir;
                            List<HexCoord> lineToFollow;

                            lineToFollow = new List<HexCoord>(HexKit.Line(myOwner.GetPoint(), destinhex, true));
                            // The current and destination hexes are added at both ends, so both
                            // endpoints are visited whatever the line returns.
                            lineToFollow.Insert(0, myOwner.GetPoint());
                            lineToFollow.Add(destinhex);

                            for (int i = 0; i < lineToFollow.Count; i++)
                            {
                                HexCoord current = lineToFollow[i];

                                //FIX for first enemies pushed when spawned that doesn't exists on our grid.
                                if (!myOwner.MyGrid.IsInsideGrid(current))
                                {
                                    break;
                                }

                                GFFGridCell cell = myOwner.MyGrid.GetCell(current);
                                // A cliff sets the cliff animation and hides the floor marks, but
                                // the scan goes on; a later wall can still defer the animation to
                                // Update.
                                if (cell.celltype == GFFGridCell.CellTypes.CLIFF)
                                {
                                    animName = DIE_ANIMATIONS.Cliff;
                                    FloorMarksAndShadows floorMarks = myOwner.GetComponent<FloorMarksAndShadows>();
                                    if (floorMarks != null)
                                    {
                                        floorMarks.Toggle(false);
                                    }
                                }
                                else if (!cell.CanStay)
                                {
                                    //Teneis que acordaros de que esto es una transicion entre las 2 casillas.
                                    wallCell = cell;
                                    // Finding a cell the fighter cannot stay on defers the die
                                    // trigger until Update sees the fighter reach the wall.
                                    wallCell.Color = Color.green;
                                    //Hemos chocado contra nuestra wall.
                                    waitingToReachWall = true;
                                    // Target is the wall cell's centre, pushed half of
                                    // SNAP_OFFSET_WHEN_WALL_BORDER along the fighter's forward for
                                    // border walls and trap cells.
                                    Vector3 desiredFixedPos = current.Position3D();

                                    //If we hit with a trap the wall
                                    if (cell.AssignedTrap != null)
                                    {
                                        cell.AssignedTrap.StopAndHideTrap(false);
                                    }

                                    if (wallCell.endsJustInTheBorder)
                                    {
                                        //Add a bit of offset
                                        desiredFixedPos += myOwner.MyTransform.forward * SNAP_OFFSET_WHEN_WALL_BORDER / 2f;
                                    }
                                    else if (wallCell.IsATrap())
                                    {
                                        //Add a bit of offset
                                        desiredFixedPos += myOwner.MyTransform.forward * SNAP_OFFSET_WHEN_WALL_BORDER / 2f;
                                    }

                                    // Starts moving the fighter toward the wall position. The scan
                                    // stops at the first wall found.
                                    myOwner.ToggleSnapToDesiredPosition(true, desiredFixedPos);
                                    break;
                                }
                            }
                        }
                        else if (attackType == AttackTypes.BACK)
                        {
                            // A back attack that did not push the fighter uses the back death.
                            animName = DIE_ANIMATIONS.Back;
                        }
                    }
                }

                EnterDone();
            }

            // The die trigger is skipped for silent deaths, for a pending wall snap that Update
            // will finish, and for memorable deaths.
            if (silently == false && waitingToReachWall == false && myOwner.MemorableDeathReceiver == MEMORABLE_DEATHS.None)
            {
                SetAnimatorDie(animName);
            }

            // Let the turnsmanager know I'm dead
            CombatManager.Instance.TurnsManager.RemoveTurnTargetAndEndStep(myOwner);


            myOwner.MemorableDeathReceiver = MEMORABLE_DEATHS.None;

            //Preventing collider to interfere in our way
            myOwner.GetComponent<Collider>().enabled = false;
            myOwner.GetComponent<FighterEquipment>().StopParticles();
            // The attack type picks the death effect; it stays NORMAL unless it was read from the
            // parameters.
            myOwner.Fx.DeadFx(myOwner.gameObject, attackType);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Exit(FSM.FSMState _nextState)
        {
            base.Exit(_nextState);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Update()
        {
            base.Update();
            // Set only by Enter when a pushed death meets a wall; it is cleared when the animation
            // finally plays.
            if (waitingToReachWall)
            {
                Vector3 currentPosition = myOwner.MyTransform.position;
                float magnitude = (myOwner.desiredFixedPosition - currentPosition).magnitude;

                // Within 0.2 units of the wall target, snapping stops and a seeded roll picks the
                // death: a roll of 0 gives Front, any other gives Back.
                if (magnitude < 0.2f)
                {
                    myOwner.ToggleSnapToDesiredPosition(false);
                    int deadAnimation = CombatRandom.Range(seedID, 0, 2, "AbstractFighter::Update");
                    DIE_ANIMATIONS deathAnim = deadAnimation == 0 ? DIE_ANIMATIONS.Front : DIE_ANIMATIONS.Back;

                    SetAnimatorDie(deathAnim);
                    waitingToReachWall = false;
                }
                else
                {
                    //Still not snaped on wall EXTREMINATOR
                    if (myOwner.snapToDesiredFixedPosition == false)
                    {
                        waitingToReachWall = false;
                        SetAnimatorDie(DIE_ANIMATIONS.Front);
                    }
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void SetAnimatorDie(DIE_ANIMATIONS _dieAnimation)
        {
            // canDie is set with the index before the die trigger, so the animator has them when
            // it takes the transition.
            myOwner.MyAnimator.SetBool("canDie", true);
            myOwner.MyAnimator.SetInteger(myOwner.animationSelectorDeathParameter, (int)_dieAnimation);
            myOwner.MyAnimator.SetTrigger("die");
        }
    }
}
