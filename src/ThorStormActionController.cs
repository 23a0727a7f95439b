/*
 * Runs a timed area-damage skill. On start it plays the action animation and starts two
 * independent timers. One spawns a lightning effect and sound at the executer's right-weapon
 * anchor after m_invokeDelay. The other damages every opposing fighter within a hex radius after
 * m_attackDelay, then ends the action m_delayToEndActionAfterDamage later. While running, the
 * executer being killed or receiving any attack ends the action at once, and EndAction removes
 * those handlers and stops the pending invoke and damage timers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class ThorStormActionController : ActionController {
    /// <summary>
    /// Handles to the started timers. EndAction stops the invoke and damage ones, so a hit or death
    /// before they fire cancels the effect and the damage.
    /// </summary>
    private Coroutine delayedInvokeCoroutine;
    private Coroutine delayedDamageCoroutine;
    private Coroutine delayedEndCoroutine;

    /// <summary>
    /// The first two delays count from StartExecutingAction; the third counts from when damage is
    /// applied. With an attack delay of 1.2 and an end delay of 0.5, the action ends 1.7 seconds
    /// after it starts.
    /// </summary>
    [SerializeField] private float m_invokeDelay;
    [SerializeField] private float m_attackDelay;
    [SerializeField] private float m_delayToEndActionAfterDamage;
    [SerializeField] private GameObject m_invokeLightningParticle;
    [SerializeField] private AudioClip m_invokeLightingSound;

    public override void StartExecutingAction(Action _callback = null) {
        base.StartExecutingAction(_callback);
        PlayActionAnim();
        delayedInvokeCoroutine = StartCoroutine(DelayedInvoke());
        delayedDamageCoroutine = StartCoroutine(DelayedDoDamage());
        // These subscriptions are paired with the unsubscriptions in EndAction, so each start must
        // reach EndAction to release them.
        Executer.MyLifeModule.OnKill += OnExecuterKilled;
        Executer.OnAttackReceived += OnAttackReceived;
    }

    protected override void EndAction() {
        base.EndAction();

        Executer.MyLifeModule.OnKill -= OnExecuterKilled;
        Executer.OnAttackReceived -= OnAttackReceived;

        if (delayedDamageCoroutine != null) {
            StopCoroutine(delayedDamageCoroutine);
        }
        if (delayedInvokeCoroutine != null) {
            StopCoroutine(delayedInvokeCoroutine);
        }
    }

    protected override void Interrupt() {
        base.Interrupt();
        // Ending right after the base interrupt removes the event handlers and stops the pending
        // timers.
        EndAction();
    }

    IEnumerator DelayedDoDamage() {
        yield return new WaitForSeconds(m_attackDelay);

        int area = GetArea();
        List<AbstractFighter> enemies = GetEnemiesInsideAttackArea(area);
        DoDamage(enemies);

        // The end timer is started only once damage is done, so the end delay is measured from the
        // hit and not from the start.
        delayedEndCoroutine = StartCoroutine(DelayedEndCoroutine());
    }

    IEnumerator DelayedEndCoroutine() {
        yield return new WaitForSeconds(m_delayToEndActionAfterDamage);
        EndAction();
    }

    IEnumerator DelayedInvoke() {
        yield return new WaitForSeconds(m_invokeDelay);

        FighterEquipment fighterEquipment = Executer.GetComponent<FighterEquipment>();
        Transform weaponAnchor = fighterEquipment.GetItemAnchor(SlotType.RightWeapon);
        // Points along +X, then turns by a random whole degree from 0 to 359 (the int overload
        // excludes 360) about the up axis, so each bolt gets a different orientation.
        Quaternion rotation = Quaternion.LookRotation(Vector3.right) * Quaternion.AngleAxis(UnityEngine.Random.Range(0, 360), Vector3.up);
        GameObject lightning = Instantiate(m_invokeLightningParticle, weaponAnchor.position, rotation);
        // The sound plays at this controller's position, not at the weapon anchor where the effect
        // appears.
        SoundManager.Instance.Play3DSound(m_invokeLightingSound, transform.position, SoundManager.SoundMangerAudiomixers.SE_MIXER);
    }

    int GetArea() {
        ActiveSkillSO activeSkill = GetContextEntry<ActiveSkillSO>("Skill");
        // The skill level stays 0 when the executer has no data. The skill's float area is
        // truncated by the cast, so 2.7 becomes a radius of 2.
        int skillLevel = 0;
        if (Executer.HasData()) {
            skillLevel = Executer.Data.GetSkillLevel(activeSkill.ID());
        }
        return (int)activeSkill.GetArea(skillLevel);
    }

    List<AbstractFighter> GetEnemiesInsideAttackArea(int area) {
        // Asks for the side opposite the executer by passing the negation of IsPlayer.
        AbstractFighter[] enemiesAvailable = CombatManager.Instance.GetFighters(!Executer.IsPlayer);

        List<AbstractFighter> enemiesInsideArea = new List<AbstractFighter>(enemiesAvailable.Length);
        for (int i = 0; i < enemiesAvailable.Length; i++) {
            AbstractFighter fighter = enemiesAvailable[i];
            int distance = Settworks.Hexagons.HexCoord.Distance(fighter.GetPoint(), Executer.GetPoint());
            // Fighters exactly `area` hex steps away are included; an area of 0 selects only
            // fighters on the executer's own cell.
            if (distance <= area) {
                enemiesInsideArea.Add(fighter);
            }
        }

        return enemiesInsideArea;
    }

    void DoDamage(List<AbstractFighter> enemies) {
        for (int i = 0; i < enemies.Count; i++) {
            AbstractFighter fighter = enemies[i];
            float actionValue = Action.value;
            // Each enemy's amount comes from CalculateDamage using the action value, and the
            // interrupt flag comes from that enemy's own CanBeInterrupted.
            float multiplier = fighter.CalculateDamage(Executer, AttackTypes.SKILL, false, actionValue);
            bool interrupted = fighter.CanBeInterrupted();
            fighter.ApplyDamage(Executer, AttackTypes.SKILL, multiplier, false, interrupted);
        }
    }
    void OnExecuterKilled(GameObject _who) {
        EndAction();
    }
    void OnAttackReceived(AbstractFighter _other, AttackTypes _attackType, float _totalDamage) {
        EndAction();
    }
}
