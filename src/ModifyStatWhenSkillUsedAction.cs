/*
 * Grows the executer's stat each time a fighter on the chosen side applies a skill. That side is
 * the executer's own when m_useWithAllies is set, and the enemy side otherwise. Each counted skill
 * applies the reciprocal of the previous factor to the stat, then applies the new, larger factor.
 */
using UnityEngine;

public partial class ModifyStatWhenSkillUsedAction : PassiveActionController
{
    [SerializeField] private FighterStatSO m_stat;
    [SerializeField] private bool m_useWithAllies;
    [SerializeField] private float m_clampMaxValue = float.MaxValue;
    private int skillsCounter;

    public override void StartExecutingAction(System.Action _callback)
    {
        base.StartExecutingAction(_callback);

        CombatManager.Instance.SkillsManager.OnSkillApplied += OnSkillApplied;
    }

    protected override void EndAction()
    {
        base.EndAction();

        CombatManager.Instance.SkillsManager.OnSkillApplied -= OnSkillApplied;
    }

    void OnSkillApplied(SkillScriptableObject _skill, ActionController _action, bool _isDuplicated, bool _interrupted, bool _inmediate)
    {
        if (m_useWithAllies)
        {
            AbstractFighter[] fighters = CombatManager.Instance.GetFighters(Executer.IsPlayer);

            for (int i = 0; i < fighters.Length; i++)
            {
                // The break stops at the first match, so each applied skill is counted once.
                if (_action.Executer == fighters[i])
                {
                    ModifyStat();
                    Refresh();
                    break;
                }
            }
        }
        else
        {
            AbstractFighter[] enemies = CombatManager.Instance.GetFighters(!Executer.IsPlayer);

            for (int i = 0; i < enemies.Length; i++)
            {
                if (_action.Executer == enemies[i])
                {
                    ModifyStat();
                    Refresh();
                    break;
                }
            }
        }
    }

    void ModifyStat()
    {
        // This runs before the increment, so GetNewValue still returns the factor applied last
        // time, and its reciprocal removes that factor.
        if (skillsCounter > 0)
            Executer.MyStats.ModifyStat(m_stat.statType, 1 / GetNewValue());

        skillsCounter++;

        float newValue = GetNewValue();

        // A factor of exactly 1 (no bonus) is not applied.
        if (newValue > 1)
        {
            Executer.MyStats.ModifyStat(m_stat.statType, newValue);
        }
    }

    private float GetNewValue(int _offset = 0)
    {
        int skillsUsed;

        if (skillsCounter == 0 && _offset == -1)
            _offset = 0;

        skillsUsed = skillsCounter;

        float plus = (skillsUsed + _offset) * Action.value;
        // Here the bonus is clamped, not the factor. With value 0.05 and m_clampMaxValue 0.1,
        // counts 1, 2 and 3 give factors 1.05, 1.1 and 1.1.
        plus = Mathf.Clamp(plus, 0, m_clampMaxValue);

        float _value = 1 + plus;

        return _value;
    }

    public override string GetReadableEffect(bool _positive)
    {
        float value = GetNewValue();
        float plus;
        // Shows the bonus above 1 as text.
        if (value > 0) plus = value - 1;
        else plus = 0;

        return plus.ToString();
    }
}
