/*
 * Runs a hook skill in which the executer hides its left-hand weapon, holds an instantiated hook
 * and throws it at the target on the first animation hit event. The hook's grab, pull and return
 * events then drive the rest of the action. On pull, a target still on the hook's hex is pushed
 * toward the executer until adjacent; on return, the hook is destroyed and the hidden weapons
 * reappear. With hasFinalHit set, a second animation hit damages an adjacent target, and the
 * action ends only after that hit. Handlers are attached in StartExecutingAction and removed in
 * EndAction, and EvaluateWeightForAI scores the skill for AI use.
 */
using Settworks.Hexagons;
using System.Collections.Generic;
using UnityEngine;

public partial class HookActionController : ActionController
{
    public HookController hookControllerPrefab;
    public AudioClip launchHookSound;
    public AudioClip pullHoookSound;
    /// <summary>
    /// Selects the variant: when set, the right-hand weapon stays visible and a second animation
    /// hit must land before Update ends the action.
    /// </summary>
    public bool hasFinalHit;
    private HookController hookController;
    private GameObject leftHandItem;
    private GameObject rightHandItem;
    /// <summary>
    /// Starts at 0 and is only tested with &gt;= 0, so without a final hit the action ends on the
    /// first Update after the hook returns.
    /// </summary>
    private float timeCounter;
    /// <summary>
    /// Counts OnSkillHit events: 0 launches the hook, 1 triggers the final hit when enabled, and
    /// later events do nothing.
    /// </summary>
    private int skillHitCounter;
    private bool hasHookReturned;
    /// <summary>
    /// Set as soon as FinalHitWithDamage runs, even when the target was dead or not adjacent and
    /// took no damage.
    /// </summary>
    private bool hitDone;
    private bool itemsRestored;

    public HookActionController()
    {
    }

    public override void InitializeAction(SerializableAction _action, int level, AbstractFighter _executer, AbstractFighter _target, Vector3 _targetPosition = default(Vector3))
    {
        // With a target, its current world position replaces the passed one; LaunchHook throws the
        // hook at this point.
        if (_target != null)
        {
            _targetPosition = _target.transform.position;
        }
        base.InitializeAction(_action, level, _executer, _target, _targetPosition);
    }

    public override string DoErrorsCheckBeforeApply()
    {
        // Pull moves the target distance − 1 cells, so a distance of 0 or 1 is rejected with a
        // localized message; returning null lets the action proceed.
        int distance = HexCoord.Distance(Executer.GetPoint(), Target.GetPoint());
        if (distance < 2)
        { 
            return RebornLocalization.Get("SKILL_POSITION_ERROR");
        }
        return null;
    }

    public override void StartExecutingAction(System.Action _callback)
    {
        base.StartExecutingAction(_callback);
        TryPlayAnimHelper(this, false);

        // The hook must exist before PlaceAnchorInExecuterHands parents it and before handlers are
        // attached to its events.
        hookController = Instantiate(hookControllerPrefab);
        PlaceAnchorInExecuterHands();
        Executer.AnimationNotifier.OnSkillHit += Executer_AnimationNotifier_OnSkillHit;

        hookController.ReturnPositionReached += HookController_ReturnPositionReached;
        hookController.OnPull += HookController_TargetPositionReached;
        hookController.GrabPositionReached += HookController_GrabPositionReached;
        // Any attack on the executer ends the action, while attacks on the target only matter in
        // Target_OnAttackReceived.
        Executer.OnAttackReceived += Executer_OnAttackReceived;
        Target.OnAttackReceived += Target_OnAttackReceived;
    }

    protected override void EndAction()
    {
        base.EndAction();
        if (!itemsRestored)
        {
            RestoreOriginalItemsInHands();
        }
        Executer.AnimationNotifier.OnSkillHit -= Executer_AnimationNotifier_OnSkillHit;
        Executer.OnAttackReceived -= Executer_OnAttackReceived;
        Target.OnAttackReceived -= Target_OnAttackReceived;
        if (hookController != null)
        {
            hookController.ReturnPositionReached -= HookController_ReturnPositionReached;
            hookController.OnPull -= HookController_TargetPositionReached;
            hookController.GrabPositionReached -= HookController_GrabPositionReached;
        }
    }

    protected override void Update()
    {
        base.Update();
        if (HasFinished())
        {
            return;
        }
        // Without a final hit, the hook's return is the last step; with one, the action also waits
        // for hitDone.
        if (hasHookReturned && !hasFinalHit)
        {
            if (timeCounter >= 0)
            {
                EndAction();
                return;
            }
            else
            {
                timeCounter += Time.deltaTime;
            }
        }
        else if (hasHookReturned && hasFinalHit)
        {
            if (hitDone)
            {
                EndAction();
            }
            else
            {
                // Until the final hit lands, the executer keeps turning toward the pulled target.
                Executer.FighterMovementRotation.LookAtPoint(Target.transform.position);
            }
        }
    }

    private void PlaceAnchorInExecuterHands()
    {
        Transform anchor = Executer.Equipment.GetItemAnchor(SlotType.LeftWeapon);
        // Only the anchor's first child counts as the held item; an empty anchor leaves
        // leftHandItem null and nothing is hidden.
        Transform leftItemTransform = anchor.childCount > 0 ? anchor.GetChild(0) : null;
        if (leftItemTransform != null)
        {
            leftHandItem = leftItemTransform.gameObject;
            leftHandItem.gameObject.SetActive(false);
        }
        // The right-hand weapon is hidden only in the variant without a final hit.
        if (!hasFinalHit)
        {
            Transform rightAnchor = Executer.Equipment.GetItemAnchor(SlotType.RightWeapon);
            Transform rightItemTransform = rightAnchor.childCount > 0 ? rightAnchor.GetChild(0) : null;
            if (rightItemTransform != null)
            {
                rightHandItem = rightItemTransform.gameObject;
                rightHandItem.gameObject.SetActive(false);
            }
        }
        // The hook is placed on the left-hand anchor, passed for both parameters.
        hookController.PlaceInHand(anchor, anchor);
    }

    private void RestoreOriginalItemsInHands()
    {
        if (leftHandItem != null)
        {
            leftHandItem.gameObject.SetActive(true);
        }
        if (rightHandItem != null)
        {
            rightHandItem.gameObject.SetActive(true);
        }
        if (hookController != null)
        {
            // Destroying the hook here means it no longer exists after its return event has been
            // handled.
            Destroy(hookController.gameObject);
        }
    }

    private void LaunchHook()
    {
        // Aims one unit above TargetPosition, which InitializeAction set to the target's position
        // when a target was given.
        hookController.Throw(TargetPosition + Vector3.up * 1f);
        SoundManager.Instance.Play3DSound(launchHookSound, Executer.transform.position);
    }

    private void HookGrab()
    {
        // A grab only counts if the target is alive and on the same hex as the hook; the hit is
        // applied with 0 damage and the block effect plays.
        if (!Target.IsDead() && HexCoord.AtPosition(Target.transform.position) == HexCoord.AtPosition(hookController.transform.position))
        {
            Target.Fx.OnHitBlocked(true);
            hookController.AttachToTarget(Target.GetHips());
            Target.ApplyDamage(Executer, AttackTypes.SKILL, 0f);
        }
    }

    private void Pull()
    {
        SoundManager.Instance.Play3DSound(pullHoookSound, Executer.transform.position);
        // The pull sound plays even when the target has died or left the hook's hex and nothing is
        // pulled.
        if (Target.IsDead() || HexCoord.AtPosition(Target.transform.position) != HexCoord.AtPosition(hookController.transform.position))
        {
            return;
        }
        Target.Fx.DodgeParticles(0.1f);
        // Cells needed to end adjacent: a target 4 hexes away gives movement 3 and pushedCells 3.
        int movement = HexCoord.Distance(Target.GetPoint(), Executer.GetPoint()) - 1;
        AbstractFighter.AttackResult attackResult = Executer.fightingState.GenerateAttackResult(Executer, Target, 1, AttackTypes.SKILL);
        attackResult.affectsGrounded = true;
        attackResult.pushedCells = movement;
        // attackResult is passed by ref and pushedCells is read again afterwards, so a result left
        // at 0 or below releases the hook instead of pushing.
        Executer.CheckAttackResultTable(ref attackResult);
        if (attackResult.pushedCells > 0)
        {
            hookController.AttachToTarget(Target.GetHips());
            Target.ApplyDamage(Executer, attackResult.attackType, 0f, false, true, Target.GetHitAnimation(Target, AttackTypes.SKILL, -movement));
            // The push reference is the hex in front of the executer, and 180f sends the target
            // back toward it.
            HexCoord actualPoint = GFFGrid.GetHexForwardPoint(Executer.transform, Executer.GetPoint());
            Target.ChangeStateToPush(attackResult, actualPoint, 180f, false);
        }
        else
        {
            hookController.DettachFromCurrentTarget();
        }
    }

    private void FinalHitWithDamage()
    {
        hitDone = true;
        int distance = HexCoord.Distance(Executer.GetPoint(), Target.GetPoint());
        // Damage lands only if the target is alive and exactly one hex away after the pull.
        if (!Target.IsDead() && distance == 1)
        {
            Target.FighterMovementRotation.LookAtPoint(Executer.transform.position);
            AbstractFighter.AttackResult attackResult = Executer.fightingState.GenerateAttackResult(Executer, Target, 1, AttackTypes.SKILL);
            Executer.CheckAttackResultTable(ref attackResult);
            // The skill's value scales the rolled damage: 40 damage with Action.value 1.5 deals
            // 60.
            float damage = attackResult.damage * Action.value;
            Target.ApplyDamage(Executer, attackResult.attackType, damage);
        }
    }

    public override int EvaluateWeightForAI(AbstractFighter _executer, AbstractFighter _target, AbstractFighter _triggerTarget, Vector3 _position, ActiveSkillSO _activeSkill, SkillAIEvaluationTrigger _trigger)
    {
        // int.MinValue means "do not use"; it stays so unless a case below raises it.
        int weight = int.MinValue;
        if (_target == null || _target.IsDead()) return int.MinValue;
        if (_target.MyStats.GetStat(StatType.PUSH_MULTIPLIER).GetTotalValue() <= 0.01f) return int.MinValue;

        bool hasPortal = false;
        bool hasWall = false;
        GFFGrid grid = CombatManager.Instance.Grid;
        // The line includes both endpoints and is walked from executer to target.
        IEnumerable<HexCoord> hexCoordsForLine = HexKit.Line(_executer.GetPoint(), _target.GetPoint(), true);

        foreach (HexCoord coord in hexCoordsForLine)
        {
            GFFGridCell cell = grid.GetCell(coord);
            if (cell != null)
            {
                // A trap cell marks a portal, and any inaccessible cell after it counts as a wall
                // that rejects the skill outright.
                if (hasPortal && !cell.IsAccessible())
                {
                    hasWall = true;
                    break;
                }
                else if (cell.AssignedTrap != null)
                {
                    hasPortal = true;
                }
            }
        }
        if (hasWall)
        {
            return int.MinValue;
        }
        // A portal on the line scores 2 without the final hit and 1 with it.
        if (hasPortal && !hasFinalHit)
        {
            weight = 2;
        }
        else if (hasPortal && hasFinalHit)
        {
            weight = 1;
        }

        // Trigger cases are checked only when the portal case did not already give the top weight
        // of 2.
        if (weight != 2 && _trigger == SkillAIEvaluationTrigger.OnMovementEnd && _triggerTarget != null && !_triggerTarget.IsDead())
        {
            if (_triggerTarget == _executer)
            {
                // Used after its own movement only if it can still attack and has no enemy in
                // range.
                bool attackPoints = _executer.GetConsumableStatPoints(StatType.ATTACK_POINTS) > 0;
                AbstractFighter[] closeTargets = _executer.GetEnemiesInRange();
                bool closeEnemies = closeTargets != null && closeTargets.Length > 0;
                if (attackPoints && !closeEnemies)
                {
                    if (hasFinalHit)
                    {
                        // Mathf.Max lifts int.MinValue to 1 but never lowers an existing score.
                        weight = Mathf.Max(weight, 1);
                    }
                    else if (!hasFinalHit && _executer.MyLifeModule.GetPercentage() >= 0.5f)
                    {
                        weight = Mathf.Max(weight, 1);
                    }
                }
            }
        }
        else if (weight != 2 && _trigger == SkillAIEvaluationTrigger.OnEnemyPreAttack && _triggerTarget != null && !_triggerTarget.IsDead())
        {
            if (_triggerTarget != _executer && _executer.MyLifeModule.GetPercentage() >= 0.5f)
            {
                // If it's another fighter who is going to be attacked, then we wan't this skill to preemptively counter an attack in the target
                // position.
                HexCoord targetPos = GFFGrid.GetHexForwardPoint(_triggerTarget.transform, _triggerTarget.GetPoint(), 180);
                // The hex behind the fighter about to be attacked is tested; if our target stands
                // there, pulling it away scores 2.
                if (grid.IsInsideGrid(targetPos) && targetPos == _target.GetPoint())
                {
                    weight = 2;
                }
                else if (_triggerTarget.MyLifeModule.GetPercentage() <= 0.35f)
                {
                    weight = Mathf.Max(weight, 1);
                }
                else if (hasFinalHit)
                {
                    // Final hit as finisher when target is low on HP.
                    if (_target.MyLifeModule.GetPercentage() < 0.05f)
                    {
                        // Below 5% health the final hit scores 2, below 15% at least 1.
                        weight = 2;
                    }
                    else if (_target.MyLifeModule.GetPercentage() < 0.15f)
                    {
                        weight = Mathf.Max(weight, 1);
                    }
                }
            }
        }

        return weight;
    }

    private void HookController_TargetPositionReached()
    {
        Pull();
    }

    private void HookController_GrabPositionReached()
    {
        HookGrab();
    }

    private void HookController_ReturnPositionReached()
    {
        Transform anchor = Executer.Equipment.GetItemAnchor(SlotType.LeftWeapon);
        // The hook is parented back to the left hand just before RestoreOriginalItemsInHands
        // destroys it.
        hookController.PlaceInHand(anchor, anchor);
        RestoreOriginalItemsInHands();
        hasHookReturned = true;
    }

    private void Executer_AnimationNotifier_OnSkillHit()
    {
        // OnSkillHit fires per animation hit event, and the counter picks which step each event
        // performs.
        if (skillHitCounter == 0)
        {
            LaunchHook();
        }
        else if (skillHitCounter == 1 && hasFinalHit)
        {
            FinalHitWithDamage();
        }
        skillHitCounter++;
    }

    private void Executer_OnAttackReceived(AbstractFighter _other, AttackTypes _attackType, float _totalDamage)
    {
        EndAction();
    }

    private void Target_OnAttackReceived(AbstractFighter _other, AttackTypes _attackType, float _totalDamage)
    {
        // A hit from a fighter other than the executer releases the hook from the target; the
        // action itself continues.
        if (hookController != null && _other != Executer)
        {
            hookController.DettachFromCurrentTarget();
        }
    }
}
