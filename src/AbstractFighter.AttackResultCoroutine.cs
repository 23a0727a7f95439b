/*
 * Runs one attack exchange as a coroutine. It plays the attacker's hit action, then resolves the
 * given attack results in ordered phases: normal attacks and pushes, dodges, blocks and counters,
 * counter attacks, the results left over after counters, and finally flees. Each phase starts its
 * animations through the Process* helpers and waits until their completion callbacks have raised
 * local counters to the expected totals. A shared securityTimer gives up waiting once the owner
 * has sat in its idle animation for MAX_TIME_WAITING. AttacksCoroutineRunning is set for the
 * duration, and a replay tick is recorded between phases.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract partial class AbstractFighter : MonoBehaviour, ITurnTarget
{
	public partial class FightingState : CommonFighterState
    {
        /// <summary>
        /// _attackResults must hold at least one entry, because element 0 is read without a length
        /// check. _firstTarget is used only when the default hit action has to be created.
        /// </summary>
        IEnumerator AttackResultCoroutine(AttackResult[] _attackResults, AbstractFighter _firstTarget)
        {
            AttacksCoroutineRunning = true;
            // Each IncrementTickCount call marks a step boundary in the replay manager, so these
            // calls come in a fixed order along the coroutine.
            CombatManager.Instance.ReplayManager.IncrementTickCount(null);
            AttackResult firstResult = _attackResults[0];
            // The memorable-death check runs only for a single plain result. Any multi-result
            // exchange skips it, as does a lone COUNTER or SKILL.
            if (_attackResults.Length == 1 && 
                firstResult.attackType != AttackTypes.COUNTER && 
                firstResult.attackType != AttackTypes.SKILL)
            {
                CombatManager.Instance.CheckMemorableDeath(firstResult);
            }
            // With no hit action already assigned, one is built from defaultHitAction, aimed at
            // the first target, with a zero offset.
            if (attackAction == null)
            {
                attackAction = ActionController.CreateNewActionController<HitActionController>(defaultHitAction, 0, myOwner, _firstTarget, Vector3.zero, null);
            }
            // The AlreadyStarted guard avoids restarting an action that a caller has already set
            // running.
            if (!attackAction.AlreadyStarted)
                attackAction.StartExecutingAction(null);
            CombatManager.Instance.ReplayManager.IncrementTickCount(null);
            // Se hace la secuencia de ataque
            while (attackAction != null && !attackAction.HasFinished() && securityTimer < MAX_TIME_WAITING)
            {
                // The wait lasts about one frame's duration. The timer grows only on frames where
                // the owner is idle and resets on any other frame, so it measures an unbroken idle
                // stretch and not the total time spent.
                yield return new WaitForSeconds(Time.deltaTime);
                if (myOwner.IsInIdleAnimation())
                    securityTimer += Time.deltaTime;
                else 
                    securityTimer = 0;
            }
            // The Interrupted check comes first, so on an interruption the timeout branch below is
            // never reached and nothing after it runs.
            if (Interrupted()) yield break;
            // A stall ends the owner's turn step if it is the active fighter and otherwise sends
            // it to idle, but the coroutine still goes on with the remaining phases.
            if (!Interrupted() && securityTimer >= MAX_TIME_WAITING)
            {
                if (myOwner.IsMyTurn())
                    myOwner.EndStep();
                else
                    myOwner.ChangeStateToIdle();
            }
            // Each attack spends one attack point and refills movement points, whether or not the
            // hit action finished normally.
            myOwner.ModifyConsumableStatPoints(StatType.ATTACK_POINTS, -1);
            myOwner.ResetConsumableStatPoints(StatType.MOVEMENT_POINTS);
            CombatManager.Instance.ReplayManager.IncrementTickCount(null);
            securityTimer = 0;
            // alreadyProcessed lets later phases skip results that have been started. Counters are
            // left out of it on purpose so that the post-counter phase picks them up again.
            List<AttackResult> alreadyProcessed = new List<AttackResult>();
            // Each attacker's OnPreAttack hook, if set, is given every result before any
            // resolution starts.
            for (int i = 0; i < _attackResults.Length; i++)
            {
                AttackResult atRes = _attackResults[i];
                if (atRes.attacker.OnPreAttack != null)
                    atRes = atRes.attacker.OnPreAttack(atRes);
            }
            // These totals are the targets the wait loops compare against. countersCopy keeps the
            // original counter count, because the counters phase can change result types.
            int pushCount = GetNumberOfPushes(_attackResults);
            int expectedBlocks = GetNumberOfBlocks(_attackResults);
            int countersCopy = GetNumberOfCounters(_attackResults);
            int expectedDodges = GetNumberOfDodges(_attackResults);
            int pushesCounter = 0;
            // Se hacen los push y los ataques normales
            for (int i = 0; i < _attackResults.Length; i++)
            {
                AttackResult atRes = _attackResults[i];
                if (atRes.attackType != AttackTypes.COUNTER && 
                    atRes.attackType != AttackTypes.BLOCK && 
                    atRes.attackType != AttackTypes.DODGE)
                {
                    // Every callback increments its phase counter when the helper reports
                    // completion, and adds a replay tick only while the fight is still running and
                    // not interrupted.
                    ProcessNormalAttackAndPush(atRes, 
                        () => 
                        {
                            pushesCounter++;
                            if (!Interrupted() && IsStillFighting())
                                CombatManager.Instance.ReplayManager.IncrementTickCount(null);
                        });
                    alreadyProcessed.Add(atRes);
                }
            }
            // Dodges are started right after the normal attacks, with no wait between the two
            // phases. Their completions count toward the combined wait below.
            int dodgeCounters = 0;
            for (int i = 0; i < _attackResults.Length; i++)
            {
                AttackResult atRes = _attackResults[i];
                if (atRes.attackType == AttackTypes.DODGE)
                {
                    ProcessDodgeAndDoDamage(atRes, 
                        () => 
                        {
                            dodgeCounters++;
                            if (!Interrupted() && IsStillFighting())
                                CombatManager.Instance.ReplayManager.IncrementTickCount(null);
                        });
                    alreadyProcessed.Add(atRes);
                }
            }
            // Counters go through ProcessBlock here as well, so the defender first blocks and then
            // strikes back in the next phase.
            int blocksAndCountersCounter = 0;
            for (int i = 0; i < _attackResults.Length; i++)
            {
                AttackResult atRes = _attackResults[i];
                // Skipping processed entries keeps this phase to BLOCK and COUNTER results only.
                if (alreadyProcessed.Contains(atRes)) continue;
                if (atRes.attackType == AttackTypes.BLOCK || atRes.attackType == AttackTypes.COUNTER)
                {
                    ProcessBlock(atRes, 
                        () => 
                        {
                            blocksAndCountersCounter++;
                            if (!Interrupted() && IsStillFighting())
                                CombatManager.Instance.ReplayManager.IncrementTickCount(null);
                        });
                    // Only blocks are marked as done. Counters stay unmarked so they are
                    // dispatched again after the counter attacks.
                    if (atRes.attackType == AttackTypes.BLOCK)
                        alreadyProcessed.Add(atRes);
                }
            }
            CombatManager.Instance.ReplayManager.IncrementTickCount(null);
            // The loop waits for every block, counter and dodge started above. For example, with 2
            // blocks, 1 counter and 1 dodge, it waits until blocksAndCountersCounter plus
            // dodgeCounters reaches 4, or until the idle timeout.
            while (blocksAndCountersCounter + dodgeCounters < expectedBlocks + countersCopy + expectedDodges && securityTimer < MAX_TIME_WAITING)
            {
                yield return new WaitForEndOfFrame();
                if (myOwner.IsInIdleAnimation())
                    securityTimer += Time.deltaTime;
                else
                    securityTimer = 0;
            }
            if (Interrupted()) yield break;
            if (!Interrupted() && securityTimer >= MAX_TIME_WAITING)
            {
                if (myOwner.IsMyTurn())
                    myOwner.EndStep();
                else
                    myOwner.ChangeStateToIdle();
            }
            securityTimer = 0;
            // Se hacen los ataques de counter
            int countersCount = 0;
            // From here on, expectedBlocks and expectedDodges count only counters that
            // OnCounterReceived turns into a block or a dodge.
            expectedBlocks = 0;
            expectedDodges = 0;
            for (int i = 0; i < _attackResults.Length; i++)
            {
                AttackResult atRes = _attackResults[i];
                if (atRes.attackType == AttackTypes.COUNTER)
                {
                    // The lambda captures atRes, which is declared per iteration, so each callback
                    // reads and rewrites its own result.
                    ProcessCounters(atRes, 
                        () => 
                        {
                            countersCount++;
                            if (myOwner.OnCounterReceived != null)
                            {
                                // A changed attack type adds one to the matching expectation. For
                                // example, a counter turned into a DODGE sets expectedDodges to 1,
                                // and the final phase then waits for one dodge completion.
                                AttackTypes currentAtt = atRes.attackType;
                                atRes = myOwner.OnCounterReceived(atRes);
                                AttackTypes newAtt = atRes.attackType;
                                if (currentAtt != newAtt)
                                {
                                    if (newAtt == AttackTypes.BLOCK)
                                    {
                                        expectedBlocks++;
                                    }
                                    else if (newAtt == AttackTypes.DODGE)
                                    {
                                        expectedDodges++;
                                    }
                                }
                            }
                            if (!Interrupted() && IsStillFighting())
                                CombatManager.Instance.ReplayManager.IncrementTickCount(null);
                        });
                }
            }
            CombatManager.Instance.ReplayManager.IncrementTickCount(null);
            // The loop waits until every original counter has reported back, compared against
            // countersCopy and not against the possibly retyped results.
            while (countersCount < countersCopy && securityTimer < MAX_TIME_WAITING)
            {
                yield return new WaitForEndOfFrame();
                if (myOwner.IsInIdleAnimation())
                    securityTimer += Time.deltaTime;
                else
                    securityTimer = 0;
            }
            if (Interrupted()) yield break;
            if (!Interrupted() && securityTimer >= MAX_TIME_WAITING)
            {
                if (myOwner.IsMyTurn())
                    myOwner.EndStep();
                else
                    myOwner.ChangeStateToIdle();
            }
            securityTimer = 0;
            // Se realizan los push que faltan y se procesan los dodges y blocks
            pushCount = GetNumberOfPushes(_attackResults);
            // Separate counters are kept so the final wait measures only blocks and dodges started
            // after the counters phase.
            int blocksAfterCounterCount = 0;
            int dodgesAfterCounterCount = 0;
            // The remaining unprocessed entries, which at this point are the counter results, are
            // dispatched by their current attackType. BLOCK goes to ProcessBlock, DODGE to
            // ProcessDodgeAndDoDamage, and any other type is handled as a normal attack and push.
            for (int i = 0; i < _attackResults.Length; i++)
            {
                AttackResult atRes = _attackResults[i];
                if (alreadyProcessed.Contains(atRes)) continue;
                if (atRes.attackType == AttackTypes.BLOCK)
                {
                    ProcessBlock(atRes,
                        () =>
                        {
                            blocksAfterCounterCount++;
                            if (!Interrupted() && IsStillFighting())
                                CombatManager.Instance.ReplayManager.IncrementTickCount(null);
                        });
                }
                else if (atRes.attackType == AttackTypes.DODGE)
                {
                    ProcessDodgeAndDoDamage(atRes,
                        () =>
                        {
                            dodgesAfterCounterCount++;
                            if (!Interrupted() && IsStillFighting())
                                CombatManager.Instance.ReplayManager.IncrementTickCount(null);
                        });
                }
                else
                {
                    // pushesCounter keeps the completions from the first phase, so the wait below
                    // compares the recounted pushCount against pushes from both phases.
                    ProcessNormalAttackAndPush(atRes,
                        () =>
                        {
                            pushesCounter++;
                            if (!Interrupted() && IsStillFighting())
                                CombatManager.Instance.ReplayManager.IncrementTickCount(null);
                        });
                }
                alreadyProcessed.Add(atRes);
            }
            CombatManager.Instance.ReplayManager.IncrementTickCount(null);
            // The loop keeps waiting while pushes are outstanding or while blocks or dodges
            // converted from counters are unfinished. Conditions whose expected total is zero are
            // ignored.
            while ((pushCount > 0 && pushesCounter < pushCount || 
                    (expectedDodges > 0 && dodgesAfterCounterCount < expectedDodges ||
                     expectedBlocks > 0 && blocksAfterCounterCount < expectedBlocks)) && securityTimer < MAX_TIME_WAITING)
            {
                yield return new WaitForEndOfFrame();
                if (myOwner.IsInIdleAnimation())
                    securityTimer += Time.deltaTime;
                else
                    securityTimer = 0;
            }
            if (Interrupted()) yield break;
            if (!Interrupted() && securityTimer >= MAX_TIME_WAITING)
            {
                if (myOwner.IsMyTurn())
                    myOwner.EndStep();
                else
                    myOwner.ChangeStateToIdle();
            }
            securityTimer = 0;
            // Proceso de retirada de los que se han retirado (flee)
            Dictionary<AbstractFighter, AttackResult> fleeingFighters = new Dictionary<AbstractFighter, AttackResult>();
            // The array is walked from the end, and each attacker with fleePoints above zero gets
            // one entry. For example, results for A with flee 5 then 2 store the entry with 2
            // first, and its fleePoints are then raised to 5.
            int totalFleeingFightersCount = 0;
            for (int i = _attackResults.Length - 1; i >= 0; i--)
            {
                AttackResult atRes = _attackResults[i];
                if (atRes.fleePoints > 0)
                {
                    if (!fleeingFighters.ContainsKey(atRes.attacker))
                    {
                        fleeingFighters.Add(atRes.attacker, atRes);
                        totalFleeingFightersCount++;
                    }
                    else if (fleeingFighters[atRes.attacker].fleePoints < atRes.fleePoints)
                    {
                        // This writes the larger value into the stored result object itself, so
                        // the entry kept in the dictionary carries the maximum flee for that
                        // attacker.
                        fleeingFighters[atRes.attacker].fleePoints = atRes.fleePoints;
                    }
                }
            }
            // If nobody flees, or the combat manager's state machine has left the combat state,
            // the normal post-attack state change runs and the coroutine ends.
            if (totalFleeingFightersCount == 0 || CombatManager.Instance.combatState != CombatManager.Instance.Fsm.GetCurrentState())
            {
                CustomChangeStateAfterAttacking(_attackResults);
                AttacksCoroutineRunning = false;
                yield break;
            }
            int fleesCounter = 0;
            // The enumerator is a local captured by the flee callback. The loop and the lambda
            // therefore share one instance, and the callback's MoveNext moves the loop on to the
            // next fighter.
            Dictionary<AbstractFighter, AttackResult>.Enumerator fleeEnumerator = fleeingFighters.GetEnumerator();
            AttackResult lastFleeProcessed = null;
            bool changeStateAfterAttacking = true;
            // The first MoveNext positions the enumerator on the first fleeing fighter before the
            // loop reads Current.
            fleeEnumerator.MoveNext();
            CombatManager.Instance.ReplayManager.IncrementTickCount(null);
            while (fleesCounter < totalFleeingFightersCount)
            {
                // A flee is started only when Current has moved past the last one started, so
                // flees run one at a time, each after the previous callback has finished.
                if (lastFleeProcessed != fleeEnumerator.Current.Value)
                {
                    lastFleeProcessed = fleeEnumerator.Current.Value;
                    // Si el que huye somos nosotros no cambiamos de estado
                    if (fleeEnumerator.Current.Key == myOwner)
                        changeStateAfterAttacking = false;
                    ProcessFlees(fleeEnumerator.Current.Value, 
                        () => 
                        {
                            fleeEnumerator.MoveNext();
                            fleesCounter++;
                            if (!Interrupted() && myOwner.IsMyTurn())
                                CombatManager.Instance.ReplayManager.IncrementTickCount(null);
                        });
                }
                // This loop has no timeout of its own. It ends only when every started flee has
                // called back.
                yield return new WaitForEndOfFrame();
            }
            if (Interrupted()) yield break;
            // If the owner was among those fleeing, the post-attack state change is skipped, and
            // the owner's state is left as set by its flee.
            if (changeStateAfterAttacking)
                CustomChangeStateAfterAttacking(_attackResults);
            AttacksCoroutineRunning = false;
        }
    }
}
