/*
 * Counts skills the executer applies to enemy targets. On the third, it waits for that skill's
 * action to finish, then deals extra skill damage of Action.value to the same target and plays a
 * lightning particle and sound. The counter then resets to zero. Refresh drives the passive's UI,
 * showing either how many skills are still needed or the ready icon when the next skill will
 * trigger the strike.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class LeirsPowerPassiveAction : PassiveActionController
{
    [SerializeField] private GameObject m_lightningParticle;
    [SerializeField] private AudioClip m_lightningSound;
    [SerializeField] private Sprite m_skillReadyIcon;
    private int m_skillsUsedCount;

    public override void StartExecutingAction(System.Action _callback)
    {
        ParticleSystemManager.Instance.CacheParticleSystem(m_lightningParticle);
        CombatManager.Instance.SkillsManager.OnSkillApplied += OnSkillApplied;
        Refresh();
    }
    
    protected override void EndAction()
    {
        CombatManager.Instance.SkillsManager.OnSkillApplied -= OnSkillApplied;
    }
    
    public override string GetReadableEffect(bool _positive)
    {
        float val;
        // The positive readout is 3 minus the skills counted, which is 3 at the start.
        if (_positive) val = 3 - m_skillsUsedCount;
        else val = 0;
        return val.ToString();
    }

    private void DoExtraDamage(AbstractFighter enemy)
    {
        GFFLabelManager.Instance.SetNextImageForLabel(enemy.transform, m_skillReadyIcon, GFFLabelManager.NextLabelImageType.DAMAGE);
        float value = Action.value;
        // Damage is computed through the target's CalculateDamage using Action.value, then applied
        // as a skill hit.
        float finalDamage = enemy.CalculateDamage(Executer, AttackTypes.SKILL, false, value);
        bool interruptable = enemy.CanBeInterrupted();
        enemy.ApplyDamage(Executer, AttackTypes.SKILL, finalDamage, false, interruptable, AbstractFighter.HIT_ANIMATIONS.Front);

        ParticleSystemManager.Instance.Emit(m_lightningParticle, enemy.transform.position);
        SoundManager.Instance.Play3DSound(m_lightningSound, transform.position);
    }

    void OnSkillApplied(SkillScriptableObject _skill, ActionController _action, bool _isDuplicated, bool _interrupted, bool _inmediate)
    {
        // Only the executer's own skills aimed at the opposite side are counted.
        if (_action.Executer == Executer && _action.Target.IsPlayer != Executer.IsPlayer)
        {
            m_skillsUsedCount++;

            // The strike waits until this skill's action finishes. Refresh is not called at 3, so
            // the UI keeps the ready icon until SkillActionFinishes resets the count.
            if (m_skillsUsedCount == 3)
                _action.OnActionFinishes += SkillActionFinishes;

            else if (m_skillsUsedCount < 3)
                Refresh();
        }
    }

    private void SkillActionFinishes(ActionController _skillConctroller)
    {
        // Unsubscribing first makes the handler run only once for this action.
        _skillConctroller.OnActionFinishes -= SkillActionFinishes;
        DoExtraDamage(_skillConctroller.Target);

        m_skillsUsedCount = 0;
        Refresh();
    }

    protected override void Refresh(bool _positiveChange = true)
    {
        base.Refresh(_positiveChange);

        if (m_assignedUIFeedback != null)
        {
            // A count of 0 shows 2 and a count of 1 shows 1. A count of 2 gives quantity 1, which
            // swaps in the ready icon with no text.
            float quantity = 3 - m_skillsUsedCount;

            if (quantity != 1)
            {
                m_assignedUIFeedback.icon.sprite = PassiveSkillSO.spriteIcon;
                m_assignedUIFeedback.valueText.text = (quantity - 1).ToString();
            }
            else
            {
                m_assignedUIFeedback.icon.sprite = m_skillReadyIcon;
                m_assignedUIFeedback.valueText.text = string.Empty;
            }
        }
    }
}
