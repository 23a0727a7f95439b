/*
 * Throws a trap onto a hex cell. DoErrorsCheckBeforeApply converts TargetPosition into a hex and
 * stores it, so it must run before StartExecutingAction. The start turns the fighter toward that
 * cell and hooks skill-hit animation events. Four successive hit events drive the sequence: hide
 * the left weapon, spawn the trap with particles, turn back and show the weapon, then end.
 * Receiving an attack at any point ends the action early. The AI helpers pick a cell from the
 * target's own movement search. They weight the skill higher when the target acts next.
 */
using System;
using UnityEngine;
using Settworks.Hexagons;

public partial class TrapAction : ActionController
{
    [SerializeField] private SkillTrapController m_trapPrefab;
    [SerializeField] private GameObject m_throwParticles;
    [SerializeField] private GameObject m_trapFallParticles;
    [SerializeField] private AudioClip m_trapSound;
    /// <summary>
    /// Written during the error check and read when turning, when launching the trap and when
    /// placing fall particles and sound.
    /// </summary>
    private Settworks.Hexagons.HexCoord m_targetPositionHexCoord;
    /// <summary>
    /// The facing before the skill, restored at step 3 of PutTrap and again in EndAction.
    /// </summary>
    private Vector3 m_originalForward;
    /// <summary>
    /// The first child of the left weapon anchor. It is hidden while the trap is being thrown.
    /// </summary>
    private Transform m_weapon;
    /// <summary>
    /// Counts OnSkillHit events for this action, and PutTrap chooses its step from it.
    /// </summary>
    private int m_animationEventCounter;
    private bool m_isValidPosition;

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public override string DoErrorsCheckBeforeApply()
    {
        // Errors from the base check win. The position check only runs when the base reported
        // none.
        string errors = base.DoErrorsCheckBeforeApply();
        if (!string.IsNullOrEmpty(errors))
            return errors;
        // This also stores the hex used by the rest of the action. An invalid cell produces a
        // localized error.
        m_targetPositionHexCoord = GetValidPosition(Executer, TargetPosition, out m_isValidPosition);
        if (!m_isValidPosition)
            errors = RebornLocalization.Get("SKILL_POSITION_ERROR");
        return errors;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public override void StartExecutingAction(System.Action _callback)
    {
        base.StartExecutingAction(_callback);
        //ANIM
        PlayActionAnim(false);
        ParticleSystemManager.Instance.CacheParticleSystem(m_throwParticles, false);
        ParticleSystemManager.Instance.CacheParticleSystem(m_trapFallParticles, false);
        //CALLBACK
        Executer.AnimationNotifier.OnSkillHit += PutTrap;
        // A hit received mid-throw ends the action, and EndAction removes both of these handlers.
        Executer.OnAttackReceived += Executer_OnAttackReceived;
        //ORIENTATION
        m_originalForward = Executer.transform.forward;
        Executer.FighterMovementRotation.LookAtPoint(m_targetPositionHexCoord.Position3D(), false, null);
        //Equipment
        m_weapon = Executer.Equipment.GetItemAnchor(SlotType.LeftWeapon).GetChild(0);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void Executer_OnAttackReceived(AbstractFighter _other, AttackTypes _attacktype, float _totaldamage)
    {
        EndAction();
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    protected override void EndAction()
    {
        //Remove callback
        Executer.AnimationNotifier.OnSkillHit -= PutTrap;
        Executer.OnAttackReceived -= Executer_OnAttackReceived;
        // EndAction can run before step 3, for example after being hit, so the weapon is shown
        // again here as well.
        if (m_weapon)  // Re-enable item when instantiate the trap
            m_weapon.gameObject.SetActive(true);
        //End action to look at the target
        Executer.FighterMovementRotation.LookAtPoint(m_originalForward, true, null);
        base.EndAction();
    }
    
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    protected void PutTrap()
    {
        // Events map to steps: 1 hides the weapon, 2 launches the trap, 3 turns back and shows the
        // weapon, and 4 ends. Step 4 calls EndAction, which unhooks PutTrap.
        m_animationEventCounter++;
        if (m_animationEventCounter == 1)
        {
            if (m_weapon)  // Disable item before instantiate the trap
                m_weapon.gameObject.SetActive(false);
        }
        else if (m_animationEventCounter == 2) LaunchTrap();
        else if (m_animationEventCounter == 3)
        {
            //End action to look at the target
            Executer.FighterMovementRotation.LookAtPoint(m_originalForward, false, null);
            if (m_weapon)  // Re-enable item when instantiate the trap
                m_weapon.gameObject.SetActive(true);
        }
        else if (m_animationEventCounter == 4) EndAction();
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void LaunchTrap()
    {
        ActiveSkillSO skillSo = this.GetContextEntry<ActiveSkillSO>("Skill");
        // The level stays 0 when the fighter has no Data, and the modifiers for that level are
        // still requested.
        int skillLevel = 0;
        if (Executer.Data != null)
            skillLevel = Executer.Data.GetSkillLevel(skillSo.ID());  // Skill level of fighter
        DamageCondition.DamageConditionSerializable[] damageConditions = skillSo.GetDamageModifiers(skillLevel);
        DamageCondition.DamageConditionSerializable modifier = null;
        // Only the first damage modifier is passed to the trap. When there are none, the trap
        // receives null.
        if (damageConditions.Length > 0)
            modifier = damageConditions[0];
        //InstantiateTrap
        SkillTrapController.InstanceTrap(m_trapPrefab, Executer, Action.value, modifier, m_targetPositionHexCoord, Quaternion.identity);
        Vector3 throwStartPosition = Executer.Equipment.GetItemAnchor(SlotType.LeftWeapon).position;
        ParticleSystemManager.Instance.Play(m_throwParticles, throwStartPosition, false);
        // Throw particles play for every executer, but fall particles and the sound play only when
        // the executer is on the player side.
        if (Executer.IsPlayer)
        {
            ParticleSystemManager.Instance.Play(m_trapFallParticles, m_targetPositionHexCoord.Position3D(), false);
            SoundManager.Instance.Play3DSound(m_trapSound, m_targetPositionHexCoord.Position3D());
        }
    }
    
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    protected HexCoord GetValidPosition(AbstractFighter executer, Vector3 targetPosition, out bool validPosition)
    {
        HexCoord newTargetPosition = HexCoord.AtPosition(targetPosition);
        // Outside the grid, the cell is still returned but with validPosition false, so callers
        // must check the flag.
        if (!CombatManager.Instance.Grid.IsInsideGrid(newTargetPosition))
        {
            validPosition = false;
            return newTargetPosition;
        }
        GFFGridCell cellBehindFigther = CombatManager.Instance.Grid.GetCell(newTargetPosition);
        // A cell is rejected when GetFighterIfAny, called with the negation of the executer's
        // IsPlayer, finds a fighter, or when the cell holds a hiding trap or a trap.
        if (cellBehindFigther.GetFighterIfAny(!executer.IsPlayer) != null || cellBehindFigther.IsAHidingTrap || cellBehindFigther.IsATrap())
            validPosition = false;
        else
            validPosition = true;
        return newTargetPosition;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public override Vector3 GetAISkillPositionForFloorSkills(AbstractFighter executer, AbstractFighter target, AbstractFighter triggerTarget, ActiveSkillSO skill, SkillAIEvaluationTrigger trigger, out string error)
    {
        AbstractFighter prevTarget = target;
        HexCoord finalPosition = HexCoord.origin, candidatePosition = default;
        AbstractFighter candidateTarget = null;
        // Movement points, near-enemy movement cost and attack points all come from the target,
        // not the executer. The chosen cell is therefore where the target's own AI would move.
        // Zero attack points sets minimum_ap.
        int apc = prevTarget.GetConsumableStatPoints(StatType.MOVEMENT_POINTS);
        int mpc = (int)prevTarget.GetStatValue(StatType.NEAR_ENEMY_MOVEMENT_COST);
        int attack = prevTarget.GetConsumableStatPoints(StatType.ATTACK_POINTS);
        bool minimum_ap = (attack == 0);
        bool no_valid_target = false;
        // finalPosition starts at HexCoord.origin and is filled in through the ref argument.
        prevTarget.MyAI.GetTargetCell(apc, mpc, minimum_ap, false, ref finalPosition, ref candidateTarget, ref no_valid_target);
        
        // Checking that the position is valid
        bool valid;
        candidatePosition = GetValidPosition(executer, finalPosition.Position3D(), out valid);
        if (valid)
        {
            error = string.Empty;
            return candidatePosition.Position3D();
        }
        error = "No valid position";
        // On failure it returns Vector3.zero together with an error text rather than throwing.
        return Vector3.zero;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public override int EvaluateWeightForAI(AbstractFighter executer, AbstractFighter target, AbstractFighter triggerTarget, Vector3 position, ActiveSkillSO activeSkill, SkillAIEvaluationTrigger trigger)
    {
        // The weight is 2 when the target takes the next turn and 1 otherwise. Position, skill and
        // trigger do not change it.
        if (CombatManager.Instance.TurnsManager.IAmTheNext(target))
            return 2;
        return 1;
    }
}
