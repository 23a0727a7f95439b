/*
 * Stores a skill's per-level data as a Unity asset and builds its localized description from it.
 * The indexer is the shared lookup: it clamps a too-high level to the last entry, and most
 * per-level getters read through it. GetArea and GetSkillPoints check the array themselves and
 * return 0 or -1 instead. GetLocalizedDescriptionWithValues fetches the raw text for
 * descriptionKey, replaces the configured tags with values from the chosen level, then fills
 * [COST] and [COLOR].
 */
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;

public partial class SkillScriptableObject : ScriptableObject
{
    /// <summary>
    /// Inserted verbatim wherever the description contains [COLOR], after all tag replacements.
    /// </summary>
    static readonly string VALUE_COLOR = "#30DD31FF";
    /// <summary>
    /// Texto que mostrar√° (y al editar lo pondremos traducible) y su descripci√≥n
    /// </summary>
    public string nameKey;
    public string descriptionKey;

    public SkillTarget skillTarget;
    public SkillTarget secondarySkillTarget;

    public bool showAreaInExecuter;

    public bool canTargetGrounded;

    public Sprite spriteIcon;

    public SkillLevel[] levels;
    /// <summary>
    /// Para asignar el valor de accion desde el SODescription, introduci la tag como aparece en el SO precedido por un :
    /// </summary>
    public string localizationActionValueTag;

    /// <summary>
    /// These tags read only the first entry of the selected level's damageModifiers (time and
    /// value) or statsModifiers (baseValue); leaving a tag empty skips that replacement.
    /// </summary>
    public string localizationDamageModifierTimeTag;
    public string localizationDamageModifierValueTag;
    public string localizationStatModifierBaseValueTag; 

    /// <summary>
    /// Some skills can be cojoined with others (assasin dagger punch + dagger throw)
    /// This boolean makes dissapear all animations, modifiers, etc. from the skill UI executer
    /// Those changes can be performed in any other skill by closing your eyes a bit (no big deal)
    /// </summary>
    public bool requireSkillUiFeedback;

    /// <summary>
    /// This methor returns a SkillLevel, the object that contains all the data about an skill
    /// </summary>
    public SkillLevel this[int _level]
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            // Missing or empty levels give null rather than throwing, so getters that dereference
            // the result need at least one level.
            if (levels == null || levels.Length == 0) return null;

            // A level past the end is clamped, e.g. level 5 on a 3-level skill returns levels[2];
            // negative levels are not clamped.
            if (_level >= levels.Length)
            {
                _level = levels.Length - 1;
            }
            return levels[_level];
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        set
        {
            // No clamping or null check here, so _level must be a valid index into an existing
            // array.
            levels[_level] = value;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public float GetArea(int _level)
    {
        // Checks bounds itself, so a level past the end gives 0 instead of the clamped last
        // level's reach.
        if (levels == null || levels.Length <= _level) return 0;
        else return this[_level].reach;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public float GetTurnsetweenUses(int _level)
    {
        return this[_level].turnsBetweenUses;
    }


    [MethodImpl(MethodImplOptions.NoInlining)]
    public ActionController.SerializableAction GetAcion(int _level)
    {
        return this[_level].action;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public DamageCondition.DamageConditionSerializable[] GetDamageModifiers(int _level)
    {
        return this[_level].damageModifiers;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public FighterStatModifierSO.SerializableFighterStatModifier[] GetStatsModifiers(int _level)
    {
        return this[_level].statsModifiers;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public string ID()
    {
        // Uses the asset's Unity object name, so renaming the asset changes the ID.
        return name;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public int GetSkillPoints(int _level)
    {
        // -1 means no levels or a level past the end; this getter does not clamp.
        if (levels == null || levels.Length <= _level) return -1;
        return levels[_level].requiredSkillPoints;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public string GetLocalizedDescriptionWithValues(int _level = 0)
    {
        // Clamped into 0..levels.Length-1, so a non-empty array is never indexed out of range
        // below.
        if (_level < 0) _level = 0;
        if (_level > (levels.Length - 1))
        {
            _level = levels.Length - 1;
        }

        string description = RebornLocalization.GetRaw(descriptionKey);

        // Null or empty text is returned unchanged and every replacement is skipped.
        if (string.IsNullOrEmpty(description))
        {
            return description;
        }

        SkillLevel skillLevel = levels[_level];

        if (!string.IsNullOrEmpty(localizationActionValueTag))
        {
            var replacer = string.Empty;
            var searchTag = localizationActionValueTag;
            // A % in the tag means a rounded percentage; - shows 1 - value and + shows value - 1,
            // and the sign is stripped only from the search tag. Example: tag ":ACT%-" with value
            // 0.75 replaces ":ACT%" with "25%"; with + and value 1.2 it gives "20%". Without %,
            // the raw float text is used.
            if (searchTag.Contains("%"))
            {
                if (searchTag.Contains("-"))
                {
                    replacer = FormatFloats(1 - skillLevel.action.value);
                    searchTag = searchTag.Replace("-", string.Empty);
                }
                else if (searchTag.Contains("+"))
                {
                    replacer = FormatFloats(skillLevel.action.value - 1);
                    searchTag = searchTag.Replace("+", string.Empty);
                }
                else
                {
                    replacer = FormatFloats(skillLevel.action.value); //Actions usually has just one value.
                }
            }
            else
            {
                replacer = skillLevel.action.value.ToString();
            }
            description = description.Replace(searchTag, replacer);
        }

        if (!string.IsNullOrEmpty(localizationDamageModifierTimeTag))
        {
            // Only the first damage modifier's time is shown.
            description = description.Replace(localizationDamageModifierTimeTag, skillLevel.damageModifiers[0].GetTime().ToString());
        }

        if (!string.IsNullOrEmpty(localizationDamageModifierValueTag))
        {
            var replacer = string.Empty;
            var searchTag = localizationDamageModifierValueTag;
            // Same %, - and + rules as the action tag, applied to the first damage modifier's
            // GetValue().
            if (searchTag.Contains("%"))
            {
                if (searchTag.Contains("-"))
                {
                    searchTag = searchTag.Replace("-", string.Empty);
                    replacer = FormatFloats(1 - skillLevel.damageModifiers[0].GetValue());
                }
                else if (searchTag.Contains("+"))
                {
                    searchTag = searchTag.Replace("+", string.Empty);
                    replacer = FormatFloats(skillLevel.damageModifiers[0].GetValue() - 1);
                }
                else
                {
                    replacer = FormatFloats(skillLevel.damageModifiers[0].GetValue());
                }
            }
            else
            {
                replacer = skillLevel.damageModifiers[0].GetValue().ToString();
            }
            description = description.Replace(searchTag, replacer);
        }

        if (!string.IsNullOrEmpty(localizationStatModifierBaseValueTag))
        {
            var replacer = string.Empty;
            var searchTag = localizationStatModifierBaseValueTag;
            // Same rules again, applied to the first stats modifier's baseValue.
            if (searchTag.Contains("%"))
            {
                if (searchTag.Contains("-"))
                {
                    replacer = FormatFloats(1 - skillLevel.statsModifiers[0].baseValue);
                    searchTag = searchTag.Replace("-", string.Empty);
                }
                else if (searchTag.Contains("+"))
                {
                    replacer = FormatFloats(skillLevel.statsModifiers[0].baseValue - 1);
                    searchTag = searchTag.Replace("+", string.Empty);
                }
                else
                {
                    replacer = FormatFloats(skillLevel.statsModifiers[0].baseValue);
                }
            }
            else
            {
                replacer = skillLevel.statsModifiers[0].baseValue.ToString();
            }
            description = description.Replace(searchTag, replacer);
        }


        // [COST] becomes the selected level's requiredSkillPoints.
        description = description.Replace("[COST]", skillLevel.requiredSkillPoints.ToString());

        description = description.Replace("[COLOR]", VALUE_COLOR);
        return description;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private string FormatFloats(float _value)
    {
        // Scales a fraction to a whole percentage, e.g. 0.256 gives 25.6, rounded to 26, then
        // "26%".
        return Mathf.Round(_value * 100).ToString() + "%";
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool IsActive()
    {
        // True only when the runtime type is ActiveSkillSO or derives from it.
        return this is ActiveSkillSO;
    }

    [System.Serializable]
    public partial class SkillLevel
    {
        [Tooltip("Max distance to apply skill. Targets outside this distance will not be valid. Skill reach. -1 == Infinite")]
        public float reach;
        public int turnsBetweenUses;
        public ActionController.SerializableAction action;
        public DamageCondition.DamageConditionSerializable[] damageModifiers;
        public FighterStatModifierSO.SerializableFighterStatModifier[] statsModifiers;
        public int requiredSkillPoints;

    }
}
