/*
 * Runs the end-of-round and reward steps of CombatManager's state machine. ShowingChestState
 * waits, fills a grid of anchors with chests row by row, hands them to the shared multi-chest
 * controller and then raises OnShowingMultiChests. NextRoundState records the round result, then
 * either moves to the results state when the battle must stop, or clears the board, advances the
 * round unless it is a retry, and runs a coroutine that resets the camera and fighters before
 * going idle. SelectPowerUpState then initializes skill points from the RoundIndex and
 * IsRoundRetry values that NextRoundState left on the owner.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using static FSM;
using GameSparks.Core;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public partial class CombatManager : MonoBehaviour
{
    #region Child Classes ====================================================
    public partial class ShowingChestState : FSMState
    {
        /// <summary>
        /// Runs as a coroutine. The same _delay is waited first and then passed on to
        /// OnShowingMultiChests listeners.
        /// </summary>
        private IEnumerator ShowChestAfter(float _delay)
        {
            yield return new WaitForSeconds(_delay);

            if (MultiChestsAnchors != null)
            {
                // _chestIndex runs on across rows, so the array fills in row-major order: rows of
                // 3 and 2 anchors give slots 0-2, then 3-4.
                ChestController[] _chests = new ChestController[MultiChestsAnchors.GetAnchorsCount()];
                int _chestIndex = 0;

                for (int _row = 0 ; _row < MultiChestsAnchors.rows.Length ; ++_row)
                {
                    Transform[] _anchors = MultiChestsAnchors.rows[_row].columns;

                    for (int i = 0 ; i < _anchors.Length ; ++i)
                    {
                        Transform _anchor = _anchors[i];
                        ChestController _chest = GameObject.Instantiate(chestPrefab);
                        // Chests are spawned closed and silent, with the animator held in its
                        // waiting pose.
                        _chest.openAutomatically = false;
                        _chest.idleSound = null;
                        _chest.Animator.SetBool("enableWait", true);
                        _chest.transform.SetParent(_anchor, false);
                        _chest.transform.localPosition = Vector3.zero;
                        _chest.transform.rotation = _anchor.rotation;
                        // Each chest turns off its own ability to be opened the moment it lands.
                        _chest.OnChestHitGround += (_groundedChest) => {
                        
                            _groundedChest.ToggleCanBeOpened(false);
                        };
                        
                        _chests[_chestIndex] = _chest;
                        ++_chestIndex;
                    }

                    // Pauses 0.3 s after each row, so the rows appear one after another instead of
                    // all at once.
                    yield return new WaitForSeconds(0.3f);
                }


                // The controller receives the chests only after every row has been spawned.
                MatchsFactory.Instance.multiChestController.SetChests(_chests);
            }
            else
            {
                // Without anchors no chests are made and OnShowingMultiChests is never raised.
                yield break;
            }

            if (myOwner.OnShowingMultiChests != null)
            {
                myOwner.OnShowingMultiChests(myOwner.MatchResults, MatchsFactory.Instance.multiChestController, _delay);
            }
        }
    }
    
    [Serializable]
    public partial class NextRoundState : FSMState
    {
        public static readonly string GAME_OVER_PARAM_KEY = "gameOver";
        public static readonly string SURRENDER_PARAM_KEY = "surrender";

        public bool GameOver { get; private set; }
        public bool Surrender { get; private set; }
        
        #region FSMState =========================================================
        public override void Init()
        {
            base.Init();
            
            myOwner = owner as CombatManager;
        }

        public override void Enter(Hashtable _parameters)
        {
            base.Enter(_parameters);

            // Both keys must be present and hold bools. A missing key yields null, and the
            // unboxing cast throws.
            GameOver = (bool)_parameters[GAME_OVER_PARAM_KEY];
            Surrender = (bool)_parameters[SURRENDER_PARAM_KEY];
            
            bool _allPlayerFightersAreDead = AreAllPlayerFightersDead();
            // Passes true when the round was not lost.
            bool _thereAreMoreRounds = myOwner.ThereAreMoreRounds(!GameOver);
            // The battle stops on a wipe of the player's fighters, on the last round, or on
            // surrender, whether or not the round was lost.
            bool _stopBattle = _allPlayerFightersAreDead || !_thereAreMoreRounds || Surrender;


            // The only case skipped is a lost round that continues. For example, GameOver true
            // with rounds left, fighters alive and no surrender adds no result.
            if (!GameOver || _stopBattle)
            {
                MatchResult.RoundResult _results = MatchsFactory.Instance.EndRound(myOwner, myOwner.MatchSnapshot, GameOver, Surrender, null);
                myOwner.RoundResults.Add(_results);
            }


            if (_stopBattle)
            {
                Hashtable _nextParameters = new Hashtable();
                // These literals match GAME_OVER_PARAM_KEY and SURRENDER_PARAM_KEY.
                _nextParameters.Add("gameOver", GameOver);
                _nextParameters.Add("surrender", Surrender);
                ChangeState(myOwner.shwoingResultsState, _nextParameters);
            }
            else
            {
                // A lost round that doesn't end the battle becomes a retry, and SelectPowerUpState
                // reads this flag.
                myOwner.IsRoundRetry = GameOver;
                // The coroutine receives this copy of the flag.
                bool _gameOver = GameOver;

                foreach (AbstractFighter _fighter in myOwner.GetFighters())
                {
                    // Only dead fighters are recorded and sent to their disappear state.
                    if (!_fighter.IsDead()) continue;

                    myOwner.deadPlayerFightersInThisRound.Add(_fighter);
                    _fighter.ToDissapearState(false);
                }

                // Only a won round advances RoundIndex, resets enemy points and builds a new
                // snapshot; a retry keeps all three.
                if (!GameOver)
                {
                    myOwner.RoundIndex += 1;

                    myOwner.skillPointsManagerPlayer.IncreasePointsForNewRound(myOwner.RoundIndex);
                    myOwner.skillPointsManagerEnemy.ResetSkillPoints();

                    List<Vector3> _fighterPositions = new List<Vector3>();
                    bool _playerIsAttacker = CombatManager.Instance.PlayerIsAttacker();
                    AbstractFighter[] _sideFighters = CombatManager.Instance.GetFighters(_playerIsAttacker);

                    for (int i = 0 ; i < _sideFighters.Length ; ++i)
                    {
                        // Positions are read here, before ClearAllFighters runs further down.
                        _fighterPositions.Add(_sideFighters[i].GetPoint().Position3D());
                    }

                    MatchsFactory.Instance.GenerateNewRoundSnapshot(myOwner.MatchSnapshot, myOwner.BaseMatch.GetCombatModeSO<RoundsCombatMode>(), myOwner.RoundIndex, _fighterPositions);

                    //Clear dead player fighters from this round for "painting" reasons
                    myOwner.deadPlayerFightersInThisRound.Clear();
                }


                // These resets run on both the advance path and the retry path, before the
                // initialization coroutine starts.
                myOwner.CombatTimeController.ChangeToState(CombatTimeController.CombatTimeControllerStates.NORMAL, true);
                myOwner.TurnsManager.Reset();
                myOwner.Grid.ResetForNewRound();
                myOwner.ToggleAutoMode(false);
                myOwner.ClearAllFighters();
                
                
                myOwner.StartCoroutine(RoundInitialization(_gameOver));
            }
        }

        private bool AreAllPlayerFightersDead()
        {
            MatchSnapshot.MatchPlayerInfo _playerInfo = myOwner.PlayerIsAttacker() ? myOwner.MatchSnapshot.playerInfo : myOwner.MatchSnapshot.enemyInfo; 
            // The non-zero check stops a side with no combat-capable fighters from matching zero
            // kills. With 3 able fighters, 3 kills returns true and 2 kills returns false.
            return _playerInfo.fightersCountThatCanCombat != 0 && myOwner.combatState.TotalPlayerKilledFighters == _playerInfo.fightersCountThatCanCombat;
        }
        
        #endregion FSMState

        private IEnumerator RoundInitialization(bool _gameOver)
        {
            #region Camera and grid reset ===========================================
            //Camera/grid reset
            float _cameraResetDuration = myOwner.CombatCamera.ResetForNewRound();
            // Waits exactly as long as the camera reset reports it will take.
            yield return new WaitForSeconds(_cameraResetDuration);
            #endregion Camera and grid reset

            #region Fightters Initialization ========================================
            // This coroutine is started but not awaited, so it runs alongside fighter
            // initialization.
            myOwner.StartCoroutine(myOwner.UpdateVisibleMeshArea());
            // Waits for fighter setup to finish, passing true when the round was not lost.
            yield return myOwner.StartCoroutine(myOwner.FightersInitializationForNewRound(!_gameOver)); //at the beginning of each fight
            
            #endregion Fightters Initialization

            if (myOwner.OnNextRoundConfigured != null)
            {
                myOwner.OnNextRoundConfigured(_gameOver);
            }

            // The state goes idle only after the listeners have been told the round is configured.
            ChangeState(myOwner.idleState);
        }
    }
    
    [Serializable]
    public partial class SelectPowerUpState : FSMState
    {
        #region FSMState =========================================================
        public override void Init()
        {
            base.Init();

            myOwner = owner as CombatManager;
        }

        public override void Enter(Hashtable _parameters)
        {
            base.Enter(_parameters);

            // On a retry only the player's skill points are reinitialized, always with the flag
            // set to true, and the enemy's are left as they were.
            if(myOwner.IsRoundRetry)
            {
                myOwner.skillPointsManagerPlayer.Initialize(myOwner.FilterGladiatorsByTag("Player", myOwner.fighters), myOwner.FilterGladiatorsByTag("Enemy", myOwner.fighters), true, myOwner.RoundIndex);
                           
            }
            else
            {
                // Outside a retry, the player's flag is true only for the first round (RoundIndex
                // 0), while the enemy's is always true.
                myOwner.skillPointsManagerPlayer.Initialize(myOwner.FilterGladiatorsByTag("Player", myOwner.fighters), myOwner.FilterGladiatorsByTag("Enemy", myOwner.fighters), myOwner.RoundIndex == 0, myOwner.RoundIndex);
                myOwner.skillPointsManagerEnemy.Initialize(myOwner.FilterGladiatorsByTag("Enemy", myOwner.fighters), myOwner.FilterGladiatorsByTag("Player", myOwner.fighters), true, myOwner.RoundIndex);
            }
        }
        #endregion FSMState
    }
    #endregion Child Classes =================================================

    #region Fields ===========================================================
    //Delegates 
    public delegate void HandleNextRound(bool _gameOver);
    /// <summary>
    /// These handler types cover the owner's deploy, fighter-moved and results-initialized events
    /// declared below.
    /// </summary>
    public delegate void CombatManagerEventHandler(CombatManager _this);
    public delegate void AbstractFighterEventHandler(AbstractFighter _fighter);
    public delegate void CombatManagerResultsInitializatedEventHandler(CombatManager _this, MatchResult _results);
    public delegate void HandleShowingChest(MatchResult _results, ChestController _chestController, float _delay);
    
    public event Action OnInitializationStart;
    public event Action OnInitializationEnd;
    public event Action<Vector3> OnRaycastCombatPlane;
    public event Action OnRaycastOutsideCombatPlane;
    public event Action<bool> OnNewRoundFightersInitialized;

    public event CombatManagerEventHandler OnFightersDeployStart;
    public event CombatManagerEventHandler OnFightersDeployEnd;

    public event AbstractFighterEventHandler OnFighterMoved;
    public event CombatManagerResultsInitializatedEventHandler OnResultsInitializated;
    #endregion Fields ========================================================
}
