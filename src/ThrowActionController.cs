/*
 * Throws a projectile loaded from Resources at the target. On start it turns the executer toward
 * the target and builds the projectile from "Weapons/Throwable" plus throwablePrefabName. It
 * parents the projectile to the right-weapon anchor, hides the anchor's first child renderer, and
 * registers an animation hit callback that detaches and launches it. If no prefab loads, the
 * action starts and ends at once. On collision Target takes damage and may skip its next turn. A
 * hit taken before launch, or the executer's death, ends the action early, and EndAction restores
 * the renderer, destroys an unlaunched projectile and removes the subscriptions.
 */
using UnityEngine;

public class ThrowActionController : ActionController {
    public string throwablePrefabName;
    public bool interruptEnemyStep;
    /// <summary>
    /// Threshold compared with the target's life percentage in EvaluateWeightForAI when
    /// interruptEnemyStep is set.
    /// </summary>
    public float healthUmbralForAIWeightWheninterruptEnemyStep = 0.3f;
    private Transform weaponAnchor;
    /// <summary>
    /// True from spawning until launch. Both CanBeInterrupted and the attack-received handler read
    /// it, so a received hit cancels the throw only while the projectile is still in hand.
    /// </summary>
    private bool canBeInterrupted;


    public GameObject originalThrowablePrefab;
    ThrowableObject newThrowable;
    

    static string throwablesPath = "Weapons/Throwable";
    public override void StartExecutingAction(System.Action _callback) {
        PlayActionAnim();

        Executer.FighterMovementRotation.LookAtPoint(Target.MyTransform.position);

        FighterEquipment equipment = Executer.GetComponent<FighterEquipment>();
        weaponAnchor = equipment.GetItemAnchor(SlotType.RightWeapon);

        // A throwablePrefabName of "Spear" loads "Weapons/Throwable/Spear"; the load yields null
        // when nothing matches, which takes the else branch.
        ThrowableObject throwablePrefab = Resources.Load<ThrowableObject>(string.Format("{0}/{1}", throwablesPath, throwablePrefabName));

        if (throwablePrefab != null) {
            newThrowable = Instantiate(throwablePrefab, Executer.MyTransform.position, Quaternion.identity);

            // Hides the renderer of the anchor's first child while the projectile is held;
            // EndAction enables it again.
            weaponAnchor.GetChild(0).GetComponent<Renderer>().enabled = false;

            // Parenting without keeping world position, then zeroing the local pose, snaps the
            // projectile onto the anchor; its forward is then aimed along the anchor's down
            // direction.
            newThrowable.transform.SetParent(weaponAnchor, false);
            newThrowable.transform.localPosition = Vector3.zero;
            newThrowable.transform.localRotation = Quaternion.identity;
            newThrowable.transform.forward = -weaponAnchor.up;

            canBeInterrupted = true;
            Executer.OnAttackReceived += Executer_OnAttackReceived;
            Executer.MyLifeModule.OnKill += Executer_MyLifeModule_OnKill;

            AnimationNotifier animationNotifier = Executer.GetComponent<AnimationNotifier>();
            animationNotifier.RegistreSkillHitCallback(() => {
                // Unity's overloaded null check skips the launch if this controller was destroyed
                // before the hit event. After launch, collisions are handled and hits no longer
                // cancel the action.
                if (this != null) {
                    newThrowable.transform.parent = null;
                    newThrowable.Throw(Executer, Target);
                    newThrowable.OnCollision += HandleOnCollision;
                    canBeInterrupted = false;
                }
            }
            );

            animationNotifier.OnSkillTickIncrease += AnimationNotifier_OnSkillTickIncrease;

            // In both branches the base start runs; on failure it runs before EndAction so the
            // action has started when it is ended.
            base.StartExecutingAction(_callback);
        } else {
            base.StartExecutingAction(_callback);
            EndAction();
        }
    }

    void AnimationNotifier_OnSkillTickIncrease() {
        string skillTickName = null;
        // Passes a null tick name to the replay tick counter.
        CombatManager.Instance.ReplayManager.IncrementTickCount(skillTickName);
    }

    void Executer_OnAttackReceived(AbstractFighter _other, AttackTypes _attackType, float _totalDamage) {
        if (canBeInterrupted) {
            EndAction();
        }
    }

    void Executer_MyLifeModule_OnKill(GameObject _who) {
        EndAction();
    }

    void HandleOnCollision(AbstractFighter _target) {
        // Damage and the interrupt check use Target, not the collided fighter passed in.
        float damage = Target.CalculateDamage(Executer, AttackTypes.SKILL, false, Action.value);
        bool interrupted = Target.CanBeInterrupted();
        Target.ApplyDamage(Executer, AttackTypes.SKILL, damage, false, interrupted);
        // The target skips only when interruptEnemyStep is set and Target acts next in turn order;
        // the interrupted label is shown over it.
        if (CombatManager.Instance.TurnsManager.IAmTheNext(Target) && interruptEnemyStep) {
            Target.SkipNextTurn();
            GFFLabelManager.Instance.ShowInterrumptedLabel(Target.MyTransform);
        }


        EndAction();
    }

    protected override void EndAction() {

        // The HasFinished check skips cleanup when the action has already finished, so repeated
        // calls from several handlers do not repeat it.
        if (!HasFinished()) {
            if (weaponAnchor != null) {
                weaponAnchor.GetChild(0).GetComponent<Renderer>().enabled = true;
                if (newThrowable != null) {
                    newThrowable.OnCollision -= HandleOnCollision;

                    // A projectile that was already thrown is left alone; only one still in hand
                    // is destroyed.
                    if (!newThrowable.IsThrowed && newThrowable.gameObject != null) {
                        Destroy(newThrowable.gameObject);
                    }
                }
            }

            Executer.OnAttackReceived -= Executer_OnAttackReceived;
            Executer.MyLifeModule.OnKill -= Executer_MyLifeModule_OnKill;
            AnimationNotifier animationNotifier = Executer.GetComponent<AnimationNotifier>();
            animationNotifier.OnSkillTickIncrease -= AnimationNotifier_OnSkillTickIncrease;
        }

        base.EndAction();
    }
    protected override void Interrupt() {
        base.Interrupt();
        // Clearing the skill-hit callbacks keeps a pending launch from firing after the interrupt.
        Executer.AnimationNotifier.RemoveSkillHitCallbacks();
    }

    public override int EvaluateWeightForAI(AbstractFighter _executer, AbstractFighter _target, AbstractFighter _triggerTarget, Vector3 _position, ActiveSkillSO _activeSkill, SkillAIEvaluationTrigger _trigger) {
        int aIWeight = 0;
        // With interruptEnemyStep set, a busy target or an idle target on its own turn scores 2.
        // An idle target waiting scores 0 when its life percentage is at or below the threshold,
        // otherwise int.MinValue. For example, with 0.3 and a waiting target at 0.5, the score is
        // int.MinValue. Without the flag, the score is int.MinValue if the target already has the
        // condition of the first level-0 damage modifier, else 0.
        if (interruptEnemyStep)
        {
            if (_target.IsIdle())
            {
                if (_target.IsMyTurn())
                {
                    aIWeight = 2;
                }
                else
                {
                    if (_target.MyLifeModule.GetPercentage() <= healthUmbralForAIWeightWheninterruptEnemyStep)
                    {
                        aIWeight = 0;
                    }
                    else
                    {
                        aIWeight = int.MinValue;
                    }

                }
            }
            else
            {
                aIWeight = 2;
            }
        }
        else
        {
            // Only level-0 modifiers are read, and only the first entry's damage type is checked.
            DamageCondition.DamageConditionSerializable[] damageModifiers = _activeSkill.GetDamageModifiers(0);
            if (damageModifiers != null && damageModifiers.Length > 0)
            {
                
                DamageTypes type = damageModifiers[0].damageCondition.damageType;
                if (_target.IsConditionActive(type))
                {
                    aIWeight = int.MinValue;
                }
            }
        }
        return aIWeight;
    }

    public override bool CanBeInterrupted() {
        return this.canBeInterrupted;
    }
}
