using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Settworks.Hexagons;
using DRAVOLIN;
using DG.Tweening;


public abstract partial class AbstractFighter : MonoBehaviour, ITurnTarget
{
    #region States
    public partial class FightingState : CommonFighterState
    {
        static FightingState()
        {
            MAX_TIME_WAITING = 2f;
        }

        // Kept out of the build: it calls members no class of the game has (projectiles, element
        // weaknesses, fighter teams); AttackResultCoroutine plays the attacks.
#if PROCESS_ATTACKS_COROUTINE
        // Stays in this state while doing somenthing.
        private IEnumerator ProcessAttacksCoroutine(AttackResult[] _attackResults, AbstractFighter _firstTarget)
        {
            #region Variables

            // This interrupts the while below.
            // This is used for example when an attacker is killed before attacking.
            interrupted = false;

            // The one target we are rotated to.
            AbstractFighter firstTarget = _firstTarget;

            // This is used to store the skill that we are usign to attack. This is useful if we consume attack points.
            if (_attackResults[0].attacker != myOwner)
            {
                _attackResults[0].attacker.currentSkillActionController = skillAttackActionController;
            }

            #endregion

            /*
             * We move to have coverage.
             * It will be called only when needed.
             * If there is memorable death we do not move, we assume that the
             * memorable death action has properly moved.
             */
            if (_attackResults[0].attacker.MemorableDeathExecuter == AbstractFighter.MEMORABLE_DEATHS.None)
            {
                FightersFinderPathable _fFinderPathalbe = this.MyFightersFinderPathable;
                if (_fFinderPathalbe)
                    _fFinderPathalbe.PathableMovements(false);
            }

            // Make any needed rotation changes.
            RotateForAttacking(firstTarget, _attackResults, true);
            RotateForAttacking(firstTarget, _attackResults);


            // Set the attack animator parameter and start the camera movement.
            myOwner.SetAttackParameters((_attackResults.Length > 1) ? true : false);

            // Play an animation of attacking.
            foreach (AbstractFighter enemyAttacked in AbstractFighter.EnemiesAttacked)
            {
                if (enemyAttacked.IsDead())
                    continue;

                AttackResult result = null;

                for (int i = 0; i < _attackResults.Length; ++i)
                {
                    var attackResult = _attackResults[i];

                    if (attackResult.target.IsEqualTo(enemyAttacked) == false)
                        continue;

                    result = attackResult;

                    break;
                }

                enemyAttacked.SaveFreezeRotationData();

                if (result != null && result.isCriticAgainstArmour == false)
                    enemyAttacked.UnfreezeRot();
            }



            /* The animations are triggered from the Patro Fighter == myOwner.
                * We do this to sync the animations. So, it does not matter that when the fighters we are attacking
                * are defining this behaviour; since we will spread the animation triggers.
            */
            if (_attackResults[0].attackType == AttackTypes.NORMAL)
            {
                myOwner.DoEquipmentActionRandomAnimation(null, "Normal");

            }
            else if ((_attackResults[0].attackType == AttackTypes.COUNTER) || (_attackResults[0].attackType == AttackTypes.BACK))
            {
                myOwner.DoEquipmentActionRandomAnimation(null, "Counter");
            }
            else if ((_attackResults[0].attackType == AttackTypes.SKILL) || (_attackResults[0].attackType == AttackTypes.SKILLBACK))
            {
                myOwner.DoEquipmentActionRandomAnimation(null, "Skill");
            }

            if (!_attackResults[0].isCritic || _attackResults[0].attackType == AttackTypes.BLOCK)
            {
                _attackResults[0].attacker.Fx.PlayCorrespondingHitSound(_attackResults[0]);
            }

            AbstractFighter.EnemiesAttacked = CombatManager.Instance.GetAttackedFightersEnumerableByAttackResultsArray(_attackResults).ToList<AbstractFighter>();

            // Save animations names.
            if (Debug.isDebugBuild)
            {
                foreach (AbstractFighter nemiqueAttacked in AbstractFighter.EnemiesAttacked)
                    AnimationAssertions.lastTriggeredAttacks.Add(new KeyValuePair<string, string>(nemiqueAttacked.Id, nemiqueAttacked.MyAnimator.GetCurrentAnimatorClipInfo(0)[0].clip.name));

                yield return null;
            }

            yield return new WaitForSeconds(_attackResults[0].attacker.currentSkillActions.skillActionController.TimeWhenAttackingAnimationIsReady);

            foreach (AbstractFighter enemyAttacked in AbstractFighter.EnemiesAttacked)
            {
                if (enemyAttacked.IsDead())
                    continue;

                AttackResult result = null;

                for (int i = 0; i < _attackResults.Length; ++i)
                {
                    var attackResult = _attackResults[i];

                    if (attackResult.target.IsEqualTo(enemyAttacked) == false)
                        continue;

                    result = attackResult;

                    break;
                }

                if (result != null && !AbstractFighter.spawnedProjectiles)
                    enemyAttacked.UnfreezeRot();
            }

            if (AbstractFighter.spawnedProjectiles)
            {
                while (myOwner.projectilesInFlight > 0)
                {
                    yield return null;
                }
            }
            else
            {
                foreach (AbstractFighter enemyAttacked in AbstractFighter.EnemiesAttacked)
                    enemyAttacked.DoReactionForced();

                yield return new WaitForSeconds(SkillActionController.TimeWaitingBeforeFirstDamageReceived);
            }

            if (!interrupted || _attackResults[0].target.IsDead() || !_attackResults[0].AreYouSurvivor())
            {
                bool manyDamageReceptors = _attackResults.Length > 1;
                ApplyDamageWithPushsAndBlocks(_attackResults);
#if UNITY_EDITOR

                foreach (AttackResult _attackResult in _attackResults)
                {
                    _attackResult.attacker.lastDamage = myOwner.GetDamageToTarget(_attackResult.target, _attackResult.attackType, manyDamageReceptors);
                }
#endif
            }

            foreach (AbstractFighter enemyAttacked in AbstractFighter.EnemiesAttacked)
            {
                enemyAttacked.DoReaction(true);

                if (!ElementWeaknessManager.instance.HasElementAttribute(enemyAttacked.MyTeam.id))
                    continue;

                enemyAttacked.FreezeRot();
            }
        }
#endif

        private bool Interrupted()
        {
            // Result of the ProcessAttacksCoroutine above.
            return interrupted;
        }

        private bool IsStillFighting()
        {
            return myOwner.Fsm.GetCurrentState() == myOwner.fightingState;
        }

        private void ProcessNormalAttackAndPush(AttackResult _attackResult, System.Action _pushEndsCallback)
        {
            if (_attackResult.pushedCells > 0)
            {
                _attackResult.target.ChangeStateToPush(_attackResult);

                FSM.ChangeStateHandler changeStateHandler = null;
                changeStateHandler = (oldState, newState) =>
                {
                    if (newState == _attackResult.target.fightingState)
                    {
                        _attackResult.target.Fsm.OnStateChange -= changeStateHandler;
                        changeStateHandler = null;

                        DOTween.Kill(_attackResult.target.MyTransform);
                        _pushEndsCallback();
                    }
                };

                _attackResult.target.Fsm.OnStateChange += changeStateHandler;
            }

            var hitAnimation = myOwner.GetHitAnimation(_attackResult);
            _attackResult.target.ApplyDamage(_attackResult.attacker, _attackResult.attackType, _attackResult.damage, _attackResult.isCritic, true, hitAnimation);
        }

        private void ProcessBlock(AttackResult _attackResult, System.Action _callbackWhenBlockEnds)
        {
            if (_attackResult.attackType != AttackTypes.COUNTER && _attackResult.attackType != AttackTypes.BLOCK)
            {
                _callbackWhenBlockEnds();
                return;
            }

            _attackResult.attacker.Fx.OnHitBlocked();
            GFFLabelManager.Instance.ShowDamageLabel(_attackResult.attacker.MyTransform, 0, _attackResult.attackType);

            // If the skill system uses attack points, then we reset them to their max value.
            if (_attackResult.attacker.resetAttackerAttackPointsWhenBlock == true)
                _attackResult.target.ResetConsumableStatPoints(StatType.ATTACK_POINTS);

            AnimationNotifier animationNotifier = _attackResult.attacker.GetComponent<AnimationNotifier>();

            bool isMemorableDeath = CombatManager.Instance.CheckMemorableDeath(_attackResult);
            // Kept out of the build: the memorable-death reaction calls members no class of the
            // game has (reactions, per-type damage, visual damage test); the block plays as usual.
#if MEMORABLE_DEATH_REACTION
            if (isMemorableDeath == true)
            {
                var memorableAction = ActionController.CreateNewActionController<ActionController>(defaultHitAction, 0, _attackResult.attacker, _attackResult.target);
                memorableAction.StartExecutingAction(() =>
                {
                    _attackResult.attacker.DoReaction();
                    _attackResult.target.ApplyDamageWithVisualTest(_attackResult.attacker.damageForEachType[0].GetAmountOfDamage(), _attackResult.attackType, _attackResult.attacker.damageForEachType[0].damageConditions.damageType, _attackResult.attacker);

                    _attackResult.attacker.DoReaction(true);
                });
            }
            else
#endif
            {
                if (_attackResult.damageModifier > 0)
                    _attackResult.target.MyAnimator.SetTrigger(openToCounter);

                if (_attackResult.attacker.IsGrounded())
                {
                    _attackResult.attacker.MyAnimator.SetInteger(myOwner.animationSelectorParameter, 1);
                }
                else
                {
                    _attackResult.attacker.FighterMovementRotation.LookAtPoint(_attackResult.target.MyTransform.position, true);
                    _attackResult.attacker.MyAnimator.SetInteger(myOwner.animationSelectorParameter, 0);
                }


                _attackResult.attacker.MyAnimator.SetTrigger(blockAnimatorParameter);

                animationNotifier.RegistreBlockCallback(() =>
                {
                    if (_attackResult.attackType == AttackTypes.COUNTER || _attackResult.attackType == AttackTypes.BLOCK)
                    {
                        _callbackWhenBlockEnds();
                    }
                });
            }
        }

        private void ProcessCounters(AttackResult _attackResult, System.Action _counterEndsCallback)
        {
            if (_attackResult.attackType == AttackTypes.COUNTER)
            {
                counterAttackAction = ActionController.CreateNewActionController<ActionController>(defaultHitAction, 0, _attackResult.attacker, _attackResult.target);
                counterAttackAction.StartExecutingAction(() =>
                {
                    _counterEndsCallback();
                });
            }
            else if (_attackResult.attackType == AttackTypes.BLOCK)
                _counterEndsCallback();
        }

        private void ProcessFlees(AttackResult _attackResult, System.Action _fleeEndsCallback)
        {
            if (_attackResult.fleePoints != 0)
            {
                _attackResult.attacker.ChangeStateToFlee(_attackResult);

                if (_attackResult.attacker != myOwner)
                    myOwner.otherFightersDoingActions.Add(_attackResult.attacker);

                FSM.ChangeStateHandler stateCHangeHandler = null;
                stateCHangeHandler = (oldState, newState) =>
                {
                    if (newState == _attackResult.attacker.fightingState)
                    {
                        _attackResult.attacker.Fsm.OnStateChange -= stateCHangeHandler;


                        _fleeEndsCallback();
                    }
                };

                _attackResult.attacker.Fsm.OnStateChange += stateCHangeHandler;
            }
            else
            {
                _fleeEndsCallback();
            }
        }

        private void ProcessDodgeAndDoDamage(AttackResult _attackResult, System.Action _dodgeEndsCallback)
        {
            HexCoord finalHexPlace = GFFGrid.GetHexForwardPoint(_attackResult.attacker.MyTransform, _attackResult.target.GetPoint());

            var newDodgeAction = ActionController.CreateNewActionController<DodgeActionController>(_attackResult.target.fightingState.dodgeAction, 0, _attackResult.target, _attackResult.target, finalHexPlace.Position3D());
            newDodgeAction.StartExecutingAction(() =>
            {
                _dodgeEndsCallback();
            });

            if (newDodgeAction.DodgeValid)
            {
                GFFLabelManager.Instance.ShowDamageLabel(_attackResult.target.MyTransform, 0, AttackTypes.DODGE);
            }
        }

        private int RollDiceForSucceses(
            AbstractFighter _attacker,
            AbstractFighter _attacked,
            AttackTypes _attackType)
        {
            if (_attackType == AttackTypes.SKILL)
                return 1;

            int succeses;

            if (Debug.isDebugBuild && myOwner.debugSucceses != null && myOwner.debugSucceses.Length > 0 && _attackType != AttackTypes.SKILL)
            {
                succeses = myOwner.debugSucceses[attackCounter];

                attackCounter = (int)Mathf.Repeat(attackCounter + 1, myOwner.debugSucceses.Length);

                return succeses;
            }

            // get attacker's ATTACK.
            float attackerAttack = _attacker.GetStatValue(StatType.ATTACK);

            // get attacked's defense
            float defenseMultiplier = _attacked.GetDefenseMultiplierByType(_attacker.type);
            float attackedDefense = (_attacked.GetStatValue(StatType.DEFENSE) * defenseMultiplier) * 0.5f;

            if (_attacked.IsConditionActive(DamageTypes.STUN) || _attackType == AttackTypes.SKILL)
                attackedDefense = 0;
            else if (_attackType == AttackTypes.BACK)
            {
                attackedDefense *= _attacked.GetStatValue(StatType.BACK_DEFENSE_MULTIPLIER);
            }
            // calc posibility to hit.
            float hittingPosibility = attackerAttack / (attackerAttack + attackedDefense);
            float missingPosibility = 1f - hittingPosibility;

            // Each further number of succeses (or failures) is less probable than the previous one.
            List<float> probabilityDestribution = new List<float>();
            probabilityDestribution.Add(hittingPosibility);

            float decreasingFactor = 1.5f;

            for (int i = 0; i < 4; i++)
                probabilityDestribution.Add(probabilityDestribution[i] / decreasingFactor);

            probabilityDestribution.Add(missingPosibility);

            for (int i = 5; i < 10; i++)
                probabilityDestribution.Add(probabilityDestribution[i] / decreasingFactor);

            int procked = DRAVOLIN.Singleton<DependentRandom>.instance.WhatProcked(
                string.Format("{0}{1}", _attacker.name, _attacked.name),
                probabilityDestribution.ToArray());

            // Changes to make unequal probabilities of hitting originated from succeses of same magnitude.
            int symmetricalProcked;

            if (procked < 5)
                symmetricalProcked = procked + 1;
            else
                symmetricalProcked = -procked + 5 - 1;

            if (myOwner.OnSuccesesCalculated != null)
            {
                succeses = myOwner.OnSuccesesCalculated(symmetricalProcked, _attacked);
            }
            else
                succeses = symmetricalProcked;

            return succeses;
        }

        public bool RollDiceForCritic(AbstractFighter _attacker, AttackTypes _attackType)
        {
            bool isCritic = false;
            if (_attackType != AttackTypes.SKILL)
            {
                if (_attackType != AttackTypes.BLOCK)
                {
                    float chances = _attacker.GetStatValue(StatType.CRITICAL_CHANCES);
                    if (DRAVOLIN.Singleton<DependentRandom>.instance.IsProcked(myOwner.name + "Critic", chances))
                    {
                        isCritic = true;
                    }
                }
            }
            return isCritic;
        }

        public AttackResult GenerateAttackResult(AbstractFighter _attacker, AbstractFighter _target, int _succeses, AttackTypes _attackType)
        {
            AttackResult attackResult = new AttackResult();

            attackResult.succesiveAttacksCounter = ((int)myOwner.GetStatValue(StatType.ATTACK_POINTS) - myOwner.GetConsumableStatPoints(StatType.ATTACK_POINTS)) + 1;

            if (_succeses >= 0)
            {
                // attack result from attacker's point of view.
                attackResult.attackType = _attackType;
                attackResult.attacker = _attacker;
                attackResult.target = _target;
                attackResult.successes = _succeses;

                attackResult.attacker.CheckAttackResultTable(ref attackResult);
            }
            else if (_succeses < 0)
            {
                // attack result from target's point of view. 
                // _succeses is already opposite, so we don't need use of inverse numbers.
                attackResult.successes = _succeses;

                attackResult.attacker = _target;
                attackResult.target = _attacker;

                attackResult.target.CheckDefenseResultTable(ref attackResult);
            }

            attackResult.attackerHexpoint = attackResult.attacker.GetPoint();
            attackResult.targetHexPoint = attackResult.target.GetPoint();

            attackResult.isCritic = RollDiceForCritic(attackResult.attacker, attackResult.attackType);
            attackResult.damage = attackResult.target.CalculateDamage(attackResult.attacker, attackResult.attackType, attackResult.isCritic, attackResult.damageModifier);

            myOwner.MyCombatStatistics.attacksDone++;

            if (attackResult.attackType == AttackTypes.COUNTER)
            {
                // This is for retrieving the achievemen Avenger. To count the attacks that the enemies do with counters.
                if (attackResult.attacker != myOwner)
                {
                    attackResult.attacker.MyCombatStatistics.attacksDone++;
                }
            }

            return attackResult;
        }

        #region Fight animations
        #region Fight animations extracted from AbstractFighter
        private void CustomChangeStateAfterAttacking(AttackResult[] _attackResults)
        {
            if (CombatManager.Instance.Fsm.GetCurrentState() == CombatManager.Instance.combatState)
            {
                if (!myOwner.IsMyTurn())
                    return;

                if (myOwner.IsDead())
                {
                    return;
                }

                bool gottaChange = _attackResults.Length == 1;
                bool hasMemorableDeath = _attackResults[0].attacker.MemorableDeathExecuter != MEMORABLE_DEATHS.None;

                if( gottaChange && hasMemorableDeath )
                {
                    if( MovementNeededBecauseMemorableExecution( _attackResults[0].attacker ) )
                    {
                        var memorableExecutionHex = HexCoord.AtPosition( _attackResults[0].attacker.MyTransform.Find("Hip").position );

                        _attackResults[0].attacker.ChangeStatusToMoving(memorableExecutionHex, true);
                    }

                    // Probably there is not a next attack here. We check at the enemy.
                    if (myOwner != _attackResults[0].attacker)
                        myOwner.ChangeStateSelectingTarget();
                }
                else
                {
                    myOwner.ChangeStateSelectingTarget();
                }
            }
        }


        private bool MovementNeededBecauseMemorableExecution( AbstractFighter _attacker )
        {
            Transform hipTransformOfMemorableExecuted = _attacker.MyTransform.Find("Hip");

            if ( hipTransformOfMemorableExecuted == null )
            {
                return false;
            }

            HexCoord hexOfTheMemorableDeath = HexCoord.AtPosition( hipTransformOfMemorableExecuted.position );
            HexCoord hexOfTheAttacker = _attacker.GetPoint();

            return hexOfTheMemorableDeath != hexOfTheAttacker;
        }
        #endregion

        #region Calculators of flees, blocks, etc
        private int GetNumberOfFlees(AttackResult[] _attackResults)
        {
            int count = 0;
            foreach (AttackResult attackResult in _attackResults)
            {
                if (attackResult.fleePoints > 0)
                    ++count;
            }

            return count;
        }

        private int GetNumberOfBlocks(AttackResult[] _attackResults)
        {
            int counter = 0;
            foreach (AttackResult result in _attackResults)
            {
                if (result.attackType == AttackTypes.BLOCK)
                    ++counter;
            }

            return counter;
        }

        private int GetNumberOfCounters(AttackResult[] _attackResults)
        {
            int counter = 0;
            foreach (AttackResult result in _attackResults)
            {
                if (result.attackType == AttackTypes.COUNTER)
                    ++counter;
            }

            return counter;
        }

        private int GetNumberOfPushes(AttackResult[] _attackResults)
        {
            int counter = 0;
            foreach (AttackResult result in _attackResults)
            {
                if (result.pushedCells > 0)
                    ++counter;
            }

            return counter;
        }

        private int GetNumberOfDodges(AttackResult[] _attackResults)
        {
            int counter = 0;
            foreach (AttackResult result in _attackResults)
            {
                if (result.attackType == AttackTypes.DODGE)
                    ++counter;
            }

            return counter;
        }
        #endregion
        #endregion
    }
    #endregion
}
