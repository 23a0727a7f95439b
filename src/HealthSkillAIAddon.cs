/*
 * Rates a skill target by its life: at or above high it gives the strong score, at or below low
 * the weak one, swapped by lessIsBetter.
 */
using UnityEngine;

public class HealthSkillAIAddon : SkillAIDirectorAddon
{
    [Range(0, 1)]
    public float high;

    [Range(0, 1)]
    public float low;

    public bool lessIsBetter;

    public override int EvaluateAddon(AbstractFighter _executer, AbstractFighter _target, Vector3 _position)
    {
        int result = NORMAL;

        float targetLife = _target.MyLifeModule.GetPercentage();

        // Checked first, so if low exceeds high this branch wins. Example: with high 0.75, low
        // 0.25 and life 0.5, the result stays NORMAL.
        if (targetLife >= high)
        {
            if (lessIsBetter)
                result = MIN;
            else
                result = MAX;
        }
        else if (targetLife <= low)
        {
            if (lessIsBetter)
                result = MAX;
            else
                result = MIN;
        }

        return result;
    }
}
