/*
 * Dashes at a target at least two cells away and swaps places with it. The first skill-hit
 * animation event deals damage, and the second throws the target along a curve back to the
 * dasher's start. Meanwhile the dasher slides into the target's original position. Update works as
 * a small state machine over the flags moving, placingToThrowEnemy, throwingEnemy, enemyThrowed
 * and rotating. The action ends early if the target moved or died. Otherwise it ends once the
 * slide completes, optionally after turning toward an enemy.
 */
using System;
using Settworks.Hexagons;
using UnityEngine;

public class DashShovePutBackAction : DashActionWithShove
{
    /// <summary>
    /// This is the class's own field, separate from the base field of the same name; this class's
    /// HitAction copies it into the attack.
    /// </summary>
    public int pushedCells = 1;
    /// <summary>
    /// Divides elapsed time to give the curve input; for example, 0.25 s into a 0.5 s throw
    /// evaluates the curve at 0.5.
    /// </summary>
    public float enemyThrowTime = 0.5f;
    /// <summary>
    /// Its output is the lerp factor from the target's start to the dasher's start; the throw ends
    /// only once the output reaches 1.
    /// </summary>
    public AnimationCurve flyMovementCurve = new AnimationCurve();
    /// <summary>
    /// Animator float set to 2 during the throw and restored afterward.
    /// </summary>
    public string hitMoveThroughSpeedMod = "hitMoveThroughSpeed";
    public bool rotateAtTheEnd;
    private HexCoord originalTargetPoint;
    private Vector3 originalTargetPosition;
    private Vector3 originalExecuterPosition;
    private Vector3 executerMovementFinalPosition;
    private float originalTargetAnimatorSpeed;
    private float timeCounter;
    private int hitsCounter;
    private bool moving;
    private bool rotating;
    private bool throwingEnemy;
    private bool enemyThrowed;
    private bool placingToThrowEnemy;

    public override string DoErrorsCheckBeforeApply()
    {
        string returnValue = base.DoErrorsCheckBeforeApply();
        if (!string.IsNullOrEmpty(returnValue))
        {
            return returnValue;
        }

        int distance = HexCoord.Distance(Executer.GetPoint(), Target.GetPoint());
        // An adjacent target or one in the same cell leaves no room for the dash, so it is
        // rejected.
        if (distance < 2)
        {
            returnValue = RebornLocalization.Get("SKILL_POSITION_ERROR");
        }
        else
        {
            AbstractFighter validTarget = null;
            bool acceptsAnotherFighter = false;
            GetValidAttackPosition(Executer, Target, TargetPosition, out acceptsAnotherFighter, out validTarget);
            // The attack position must resolve to this exact target, not to another fighter in the
            // way.
            if (validTarget != Target)
            {
                returnValue = RebornLocalization.Get("SKILL_POSITION_ERROR");
            }
        }

        return returnValue;
    }

    public override void StartExecutingAction(Action _callback)
    {
        base.StartExecutingAction(_callback);
        // Stops the base class from ending the action on return, because this class ends it after
        // the swap.
        endActionWhenReturnToPosition = false;
        // Captured before any movement; these are the two endpoints of the swap.
        originalExecuterPosition = Executer.GetPoint().Position3D();
        originalTargetPosition = Target.GetPoint().Position3D();
        originalTargetPoint = Target.GetPoint();
        Target.TargetOfSkillLock = true;
        // Paired with the unsubscription in EndAction.
        Executer.AnimationNotifier.OnSkillHit += Executer_AnimationNotifier_OnSkillHit;
        hitsCounter = 0;
        timeCounter = 0f;
        // Flags are reset because the same component can execute again.
        rotating = throwingEnemy = enemyThrowed = placingToThrowEnemy = false;
        moving = true;
    }

    protected override void EndAction()
    {
        Executer.AnimationNotifier.OnSkillHit -= Executer_AnimationNotifier_OnSkillHit;
        Target.TargetOfSkillLock = false;
        // Undoes the HIT idle selection set in ThrowEnemy.
        Target.MyAnimator.SetInteger(Target.animationSelectionIdleParamater, (int)Target.GetIdleAnimation(true));
        base.EndAction();
    }

    private void Executer_AnimationNotifier_OnSkillHit()
    {
        // Events after the second only advance the counter.
        if (hitsCounter == 0)
        {
            HitAction();
        }
        else if (hitsCounter == 1)
        {
            ThrowEnemy();
        }
        hitsCounter++;
    }

    private void HitAction()
    {
        // Leaving the moving state hands Update to the slide branch, starting from wherever the
        // dash stopped.
        moving = false;
        placingToThrowEnemy = true;
        executerMovementFinalPosition = Executer.transform.position;
        Executer.MyCombatStatistics.attacksDone++;
        int distance = HexCoord.Distance(validTargetPoint, Target.GetPoint());
        if (distance == 1)
        {
            if (this == null)
            {
                return;
            }

            var randomAttack = Executer.fightingState.GenerateAttackResult(Executer, Target, 1, AttackTypes.SKILL);
            randomAttack.pushedCells = pushedCells;
            Executer.CheckAttackResultTable(ref randomAttack);
            Target.ApplyDamage(Executer, randomAttack.attackType, randomAttack.damage * Action.value, false, true, Target.GetHitAnimation(randomAttack), DamageTypes.NONE);
        }
        // If the target was displaced or killed, for example by this damage, the swap is
        // abandoned.
        if (originalTargetPoint != Target.GetPoint() || Target.IsDead())
        {
            EndAction();
        }
    }

    private void ThrowEnemy()
    {
        if (originalTargetPoint != Target.GetPoint() || Target.IsDead())
        {
            EndAction();
            return;
        }

        int distance = HexCoord.Distance(validTargetPoint, Target.GetPoint());
        if (distance == 1)
        {
            Target.MyAnimator.SetInteger(Target.animationSelectionIdleParamater, (int)AbstractFighter.AnimationSelectionParameters.HIT);
            Target.MyAnimator.SetInteger(Target.animationSelectorParameter, (int)AbstractFighter.AnimationSelectionParameters.HIT_MOVE_THROUGH);
            Target.MyAnimator.SetTrigger("hit");
            // Saved so EnemyThrowEnds can restore it.
            originalTargetAnimatorSpeed = Target.MyAnimator.GetFloat(hitMoveThroughSpeedMod);
            Target.MyAnimator.SetFloat(hitMoveThroughSpeedMod, 2f);
            Target.Fx.OnHitBlocked(true);
            // Snapping is disabled so Update can drive the target's transform directly; it is
            // re-enabled at the landing spot.
            Target.ToggleSnapToDesiredPosition(false);
            throwingEnemy = true;
        }
    }

    private void EnemyThrowEnds()
    {
        Target.ToggleSnapToDesiredPosition(true, Target.transform.position);
        throwingEnemy = false;
        enemyThrowed = true;
        Target.MyAnimator.SetFloat(hitMoveThroughSpeedMod, originalTargetAnimatorSpeed);
    }

    protected override void Update()
    {
        if (HasFinished())
        {
            base.Update();
            return;
        }

        if (throwingEnemy)
        {
            // Time is added after evaluating, so the first frame starts at curve input 0.
            float percentile = timeCounter / enemyThrowTime;
            float amountCurve = flyMovementCurve.Evaluate(percentile);
            Vector3 newPosition = Vector3.Lerp(originalTargetPosition, originalExecuterPosition, amountCurve);
            Target.transform.position = newPosition;
            timeCounter += Time.deltaTime;
            if (amountCurve >= 1f)
            {
                EnemyThrowEnds();
            }
        }
        else if (!rotating && (enemyThrowed || placingToThrowEnemy))
        {
            // The animator value, clamped to 0..1, drives the dasher from its dash stop to the
            // target's original position.
            float movementPercentile = Mathf.Clamp01(Executer.MyAnimator.GetFloat("movementCurveControlled"));
            Executer.MyTransform.position = Vector3.Lerp(executerMovementFinalPosition, originalTargetPosition, movementPercentile);
            float distanceToTarget = (Executer.transform.position - originalTargetPosition).magnitude;
            // The dasher snaps exactly into place when within 0.2 units or when the curve
            // completes.
            if (distanceToTarget <= 0.2f || movementPercentile >= 1f)
            {
                Executer.MyTransform.position = originalTargetPosition;
                if (!rotateAtTheEnd)
                {
                    EndAction();
                }
                else if (!rotating)
                {
                    // Setting this flag skips this branch on later frames while waiting for the
                    // turn callback.
                    rotating = true;
                    LookAtNearestenemyBeforeEnd();
                }
            }
        }
        else if (moving)
        {
            // Until the first hit, the base dash logic moves the dasher.
            base.Update();
        }
    }

    private void LookAtNearestenemyBeforeEnd()
    {
        // A priority enemy set on the AI takes precedence over the nearest one.
        AbstractFighter priorityEnemy = Executer.MyAI.GetPriorityEnemyIfSet();
        AbstractFighter nearestEnemy = null;
        if (priorityEnemy != null)
        {
            nearestEnemy = priorityEnemy;
        }
        else
        {
            nearestEnemy = Executer.MyAI.GetNearestEnemyExludingIgnoredOnes(CombatManager.Instance.GetFighters(!Executer.IsPlayer));
        }

        if (nearestEnemy != null)
        {
            Executer.FighterMovementRotation.LookAtPoint(nearestEnemy.GetPoint().Position3D(), false, () =>
            {
                // The turn callback may run after destruction or after the action ended elsewhere,
                // so both cases are checked.
                if (this == null)
                {
                    return;
                }

                if (!HasFinished())
                {
                    EndAction();
                }
            });
        }
        else
        {
            EndAction();
        }
    }
}
