/*
 * Nested states of the combat manager's state machine that take a match from its intro through
 * idle and fighter placement into combat. IntroState either plays a match intro and waits for its
 * end event, or waits a delay before switching to idle. IdleState shows the drag area that
 * IntroState hid. PlaceFighterState listens to grid clicks while active, checks the clicked cell
 * and spawns the fighter passed in under "FighterData". CombatState counts fighters per side,
 * subscribes to kill events and starts the first turn step, and its Exit removes those
 * subscriptions.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using static FSM;
using Settworks.Hexagons;
using System;
using UnityEngine.EventSystems;

public partial class CombatManager : MonoBehaviour
{
    [Serializable]
    public partial class IntroState : FSMState
    {
        public override void Enter(Hashtable _hashtable)
        {
            // Only the renderer is turned off here; IdleState.Enter turns it back on.
            myOwner.dragVisibleArea.GetComponent<Renderer>().enabled = false;

            if(myOwner.MatchIntro != null)
            {
                // The returned delay is ignored on this path, because the intro's end event, not a
                // timer, decides when to leave the state.
                Camera.main.GetComponent<CombatDebugCamera>().StartIntro(myOwner.MatchIntro);

                foreach (AbstractFighter fighter in myOwner.GetFighters())
                {
                    fighter.ChangeStatusToIntro();

                }
                // The handler is attached before InitializeIntro runs, so it is already in place
                // if the intro ends during that call.
                myOwner.MatchIntro.OnIntroEnds += HandleOnIntroEnds;

                myOwner.MatchIntro.InitializeIntro();
            }
            else if(myOwner.skipIntro)
            {
                // Even with zero delay the switch to idle goes through the coroutine, so it does
                // not happen inside Enter itself.
                myOwner.StartCoroutine(DelayedChangeState(0.0f));
            }
            else
            {
                // With no intro object, the float returned by the camera is used as the number of
                // seconds to wait before going idle.
                float _delay = Camera.main.GetComponent<CombatDebugCamera>().StartIntro(null);

                myOwner.StartCoroutine(DelayedChangeState(_delay));
            }
        }

        void HandleOnIntroEnds()
        {
            // Unsubscribing first means a later raise of OnIntroEnds from the same intro object
            // does not run this handler again.
            myOwner.MatchIntro.OnIntroEnds -= HandleOnIntroEnds;

            myOwner.StartCoroutine(myOwner.UpdateVisibleMeshArea());

            // The intro's startCombatWhenEnds flag decides whether the match waits in idle or goes
            // straight to combat.
            if(myOwner.MatchIntro.startCombatWhenEnds == false)
            {
                myOwner.GoToIdleState();
            }
            else
            {
                myOwner.StartCombat();
            }
        }

        IEnumerator DelayedChangeState(float _delay)
        {
            yield return new WaitForSeconds(_delay);

            // Guards against the owner being null when the wait finishes.
            if(myOwner != null)
            {
                ChangeState(myOwner.idleState);
            }
        }

        public override void Update()
        {
            base.Update();
        }

		public override void Exit (FSM.FSMState _nextState)
		{
			base.Exit (_nextState);
            // This runs on every exit from the intro, including the skip and delay paths where
            // fighters were never put into intro status.
            foreach (AbstractFighter fighter in myOwner.GetFighters())
            {
                fighter.ChangeStateToIdle();
            }
		}
    }

    [Serializable]
    public partial class IdleState : FSMState
    {
        public override void Init ()
        {
            base.Init ();
            myOwner = owner as CombatManager;
        }

        public override void Enter(Hashtable _parameters)
        {
            base.Enter (_parameters);

            GameObject visibleArea = myOwner.dragVisibleArea;
            if(visibleArea != null)
            {
                // Both activates the area and re-enables the renderer that IntroState.Enter turned
                // off.
                visibleArea.SetActive(true);

                visibleArea.GetComponent<Renderer> ().enabled = true;
            }
        }

        public override void Update()
        {
            base.Update();
        }

        public override void Exit(FSMState _nextState)
        {
            base.Exit(_nextState);
        }
    }

    [Serializable]
    public partial class PlaceFighterState : FSMState
    {
        public event Action<FighterData, bool> OnFighterPlaced;

        /// <summary>
        /// Set on a successful click and cleared by the spawn callback; while it is non-null,
        /// HandleOnCellClicked ignores further clicks.
        /// </summary>
        public FighterData FighterBeingPlaced
        {
            get
            {
                return m_fighterBeingPlaced;
            }
            private set
            {
                m_fighterBeingPlaced = value;
            }
        }
        public override void Init()
        {
            base.Init();
            myOwner = owner as CombatManager;

            //My Owner tiene que estar ya inicializado
            ParticleSystemManager.Instance.CacheParticleSystem(placeFighterFeedback);
        }

        public override void Enter(Hashtable _parameters)
        {
            base.Enter(_parameters);

            // Without "FighterData", Enter returns before subscribing, so clicks are not handled.
            // Exit's unsubscribe is then a no-op, and fighterData keeps whatever value it had
            // before.
            if (!_parameters.ContainsKey("FighterData")) return;
            fighterData = _parameters["FighterData"] as FighterData;

            myOwner.Grid.OnCellClicked += HandleOnCellClicked;
        }

        public override void Exit(FSMState _nextState)
        {
            base.Exit(_nextState);

            myOwner.Grid.OnCellClicked -= HandleOnCellClicked;
        }

        void HandleOnCellClicked(HexCoord _point)
        {
            if (EventSystem.current == null)
                return;

            // A click that arrives while a UI object is selected is treated as UI input and
            // ignored.
            GameObject selectedObject = EventSystem.current.currentSelectedGameObject;
            if (selectedObject != null)
            {
                return;
            }
            else if (FighterBeingPlaced != null)
            {
                return;
            }

            // The checks run in order, and each one runs only while canPlaceFighter is still true,
            // so the message from the first failing check is the one shown.
            bool canPlaceFighter = true;
            string error = string.Empty;

            if (!myOwner.Grid.IsInsideGrid(_point))
            {
                error = RebornLocalization.Get(outisdeGridErrorKey);
                canPlaceFighter = false;
            }

            //mirar si el tile esta libre
            GFFGridCell tile = null;
            if (canPlaceFighter)
            {
                tile = myOwner.Grid.GetCell(_point);
            }

            if (canPlaceFighter && !tile.IsAccessible(null))
            {
                error = RebornLocalization.Get(occupiedCellErrorKey);
                canPlaceFighter = false;
            }

            // A cell that cannot be stayed on reuses the outside-grid message.
            if (canPlaceFighter && !tile.CanStay)
            {
                error = RebornLocalization.Get(outisdeGridErrorKey);
                canPlaceFighter = false;
            }

            if (canPlaceFighter && tile.IsATrap())
            {
                error = RebornLocalization.Get(trapCellErrorKey);
                canPlaceFighter = false;
            }
            else if (canPlaceFighter && myOwner.updatingNavMesh)
            {
                // While the owner is updating the nav mesh, every placement is rejected with the
                // occupied-cell message.
                error = RebornLocalization.Get(occupiedCellErrorKey);
                canPlaceFighter = false;
            }

            if (canPlaceFighter)
            {
                AbstractFighter[] fighters = myOwner.GetFighters();
                for(int i = 0; i < fighters.Length; i++)
                {
                    AbstractFighter fighter = fighters[i];

                    // The distance is measured in 3D from the cell's position to each fighter.
                    // With a margin of 1.5, a fighter 1.5 or 1.2 away blocks the cell, but one 1.6
                    // away does not.
                    Vector3 delta = _point.Position3D() - fighter.transform.position;
                    float distance = delta.magnitude;

                    if (distance <= myOwner.placeFighterSecurityMargin)
                    {
                        error = RebornLocalization.Get(minimumDistanceError);
                        canPlaceFighter = false;
                        break;
                    }
                }
            }
            if (canPlaceFighter)
            {
                float _x = _point.Position3D().x;
                const float y = 0.03f;
                var _z = _point.Position3D().z;

                NavMeshHit _navHit;
                // Looks for nav mesh within 0.3 units of the cell's point at height 0.03. If none
                // is found, the cell is rejected with the minimum-distance message.
                if (!NavMesh.SamplePosition(new Vector3(_x, y, _z), out _navHit, 0.3f, NavMesh.AllAreas))
                {
                    error = RebornLocalization.Get(minimumDistanceError);
                    canPlaceFighter = false;
                }
            }

            if (canPlaceFighter)
            {
                ParticleSystemManager.Instance.Emit(placeFighterFeedback, _point.Position3D() + (Vector3.up * 0.1f), false);

                // The new fighter starts out facing toward the position of hex (0, 0).
                Vector3 _toCentre = new HexCoord(0, 0).Position3D() - _point.Position3D();
                Quaternion dir = Quaternion.LookRotation(_toCentre);

                // Set before the spawn request so that clicks are blocked until the callback
                // clears it.
                FighterBeingPlaced = fighterData;

                // Listeners hear of the placement with true before the spawn request is made.
                if (OnFighterPlaced != null)
                    OnFighterPlaced(fighterData, true);

                // The callback gathers enemies by tag and turns the new fighter toward the nearest
                // one. It also aims the fighter's IK at that enemy and then clears
                // FighterBeingPlaced.
                CombatManager.Instance.AddPlayerFighterManually(fighterData, _point.Position3D(), dir, isPlayer, _newFighter =>
                {
                    GameObject[] _enemies = GameObject.FindGameObjectsWithTag(myOwner.enemyTag);
                    AbstractFighter[] enemies = new AbstractFighter[_enemies.Length];
                    for (var i = 0; i < _enemies.Length; i++)
                        enemies[i] = _enemies[i].GetComponent<AbstractFighter>();

                    AbstractFighter _nearestFighter = myOwner.Grid.GetNearestEnemy(_newFighter, enemies);

                    if (_nearestFighter != null)
                    {
                        _newFighter.FighterMovementRotation.LookAtPoint(_nearestFighter.GetPoint().Position3D());
                        _newFighter.MyIk.SetTarget(_nearestFighter.MyTransform);
                    }

                    FighterBeingPlaced = null;
                }, true);
                // The state returns to idle without waiting for the callback, and Exit
                // unsubscribes from further grid clicks.
                ChangeState(myOwner.idleState);
            }
            else
            {
                // On failure the state stays active and still listens, so another cell can be
                // clicked.
                ErrorMessageManager.Instance.ShowError(error);
                SoundManager.Instance.Play2DSound(wrongPositionClip, SoundManager.SoundMangerAudiomixers.FX);
            }
        }

        /// <summary>
        /// Holds the same steps as the inline callback passed to AddPlayerFighterManually.
        /// </summary>
        void PlaceFighterCallBack(AbstractFighter _newFighter)
        {
            GameObject[] _enemies = GameObject.FindGameObjectsWithTag(myOwner.enemyTag);
            AbstractFighter[] enemies = new AbstractFighter[_enemies.Length];
            for (var i = 0; i < _enemies.Length; i++)
                enemies[i] = _enemies[i].GetComponent<AbstractFighter>();

            AbstractFighter _nearestFighter = myOwner.Grid.GetNearestEnemy(_newFighter, enemies);

            if (_nearestFighter != null)
            {
                _newFighter.FighterMovementRotation.LookAtPoint(_nearestFighter.GetPoint().Position3D());
                _newFighter.MyIk.SetTarget(_nearestFighter.MyTransform);
            }

            FighterBeingPlaced = null;
        }

    }

    [Serializable]
	public partial class CombatState : FSMState
    {
        /// <summary>
        /// Like the other counts below, this has a private setter, so only CombatState can change
        /// it.
        /// </summary>
        public int TotalPlayerKilledFighters
        {
            get
            {
                return m_playerKilledFighters;
            }
            private set {
                m_playerKilledFighters = value;
            }
        }

        public int TotalEnemyKilledFighters
        {
            get
            {
                return m_totalEnemyKilledFighters;
            }
            private set
            {
                m_totalEnemyKilledFighters = value;
            }
        }

        public int RemainingPlayerFighters
        {
            get
            {
                return m_remainingPlayerFighters;
            }
            private set
            {
                m_remainingPlayerFighters = value;
            }
        }

        public int RemainingEnemyFighters
        {
            get
            {
                return m_remainingEnemyFighters;
            }
            private set
            {
                m_remainingEnemyFighters = value;
            }
        }
        public override void Init ()
		{
			base.Init ();
			myOwner = owner as CombatManager;

        }

        public override void Enter(Hashtable _parameters)
        {
            base.Enter(_parameters);

            // Combat runs in high frame-rate mode, and Exit sets the mode back to None.
            BatterySaving.Mode = BatterySaving.FrameRateMode.High;
            bool playerIsAttacker = myOwner.PlayerIsAttacker();
            myOwner.skillsAIDirector.Initialize(myOwner.BaseMatch, myOwner, myOwner.BaseMatch.skillsAIDifficultyForPlayer, myOwner.BaseMatch.skillsAIDifficultyForEnemy, playerIsAttacker);
            
            // Both counts are reset on every Enter and then rebuilt from myOwner.fighters. For
            // example, three player fighters and two enemies give 3 and 2.
            RemainingPlayerFighters = 0;
            RemainingEnemyFighters = 0;

            foreach (AbstractFighter fighter in myOwner.fighters)
            {
                // HandleOnKill is attached to every fighter's life module, and Exit detaches it
                // from the same list.
                fighter.MyLifeModule.OnKill += HandleOnKill;
                 fighter.ChangeStateToIdle();       
            }
            foreach (AbstractFighter fighter in myOwner.fighters)
            {
                if (fighter.IsPlayer) RemainingPlayerFighters++;
                else RemainingEnemyFighters++;
            }

            // The turn target list must be non-empty and its first entry must be an
            // AbstractFighter. Otherwise the index or the null result of the cast throws.
            AbstractFighter nextStepFighter = myOwner.TurnsManager.GetListOfTurnTargets()[0] as AbstractFighter;
            nextStepFighter.SetDelayWhenStepStarts(INITIAL_DELAY);

            // When autoStepsIncrease is off, the first step is not started here.
            if (myOwner.TurnsManager.autoStepsIncrease)
                myOwner.TurnsManager.StartNextStep();

            // Time changes stay blocked until this point in Enter, which runs after counting and
            // turn setup.
            myOwner.CombatTimeController.BlockTimeChanges(false);
            myOwner.CombatCamera.GoToCombat();
        }

		public override void Exit(FSMState _nextState)
		{
            base.Exit(_nextState);

            // Exit undoes the battery mode and the kill subscriptions that Enter set up.
            BatterySaving.Mode = BatterySaving.FrameRateMode.None;

            foreach (var fighter in myOwner.fighters)
			fighter.MyLifeModule.OnKill -= HandleOnKill;
		}
	}
}
