/*
 * Base for ScriptableObject addons that score a skill use for an executer, a target and a
 * position; subclasses return these shared constants, and the default is NORMAL.
 */
using UnityEngine;

public abstract class SkillAIDirectorAddon : ScriptableObject
{
    protected static readonly int MAX;
    protected static readonly int NORMAL;
    protected static readonly int MIN;
    protected static readonly int DISCARD;

    static SkillAIDirectorAddon()
    {
        MAX = 2;
        NORMAL = 1;
        MIN = -1;

        DISCARD = int.MinValue + 1;
    }

    public virtual int EvaluateAddon(AbstractFighter _executer, AbstractFighter _target, Vector3 _position)
    {
        return NORMAL;
    }
}
