/*
 * Scores a skill by how many fighters can attack the chosen fighter: none gives MIN, one gives
 * NORMAL, and two or more give MAX. The chosen fighter is the target when target is set, otherwise
 * the executer.
 */
using UnityEngine;


public class SurroundedAIAddon : SkillAIDirectorAddon
{
    public bool target;
    public bool allys;

    public SurroundedAIAddon()
    {
    }

    public override int EvaluateAddon(AbstractFighter _executer, AbstractFighter _target, Vector3 _position)
    {
        int result;
        AbstractFighter fighter;

        if (target)
            fighter = _target;
        else
            fighter = _executer;

        bool sameFaction = false;

        // The flag passed to GetFighters is the executer's IsPlayer when allys is set, and its
        // negation otherwise.
        if (allys)
            sameFaction = _executer.IsPlayer;
        else
            sameFaction = !_executer.IsPlayer;

        AbstractFighter[] surroundings = CombatManager.Instance.GetFighters(sameFaction, null, false, false);

        int attackScore = 0;

        for (int i = 0; i < surroundings.Length; i++)
        {
            AbstractFighter character = surroundings[i];

            if (!character.CanAttackTo(fighter))
                continue;

            attackScore++;
        }

        result = MIN;

        if (attackScore == 1)
        {
            result = NORMAL;
        }
        else if (attackScore >= 2)
        {
            result = MAX;
        }

        return result;
    }
}
