/*
 * Builds a fighter's skill panel by cloning a template SkillCombatInfo once per active skill,
 * padded with empty slots up to MIN_SKILLS. A fighter with no active skills hides the panel and
 * makes Initialize return false. StopAll forwards to every clone.
 */
using UnityEngine;
using System.Runtime.CompilerServices;

#region Skills Classes
public partial class FighterSkillsInfo : MonoBehaviour
{
    public UnityEngine.UI.Text fighterName;
    public SkillCombatInfo skillCombatInfo;
    /// <summary>
    /// Initialize appends here, so calling it twice keeps the earlier clones as well.
    /// </summary>
    private readonly System.Collections.Generic.List<SkillCombatInfo> skillCombatInfoCopies = new System.Collections.Generic.List<SkillCombatInfo>();

	//Minimum amount of skills allowed in the enenmy WC
	static int MIN_SKILLS;

    [MethodImpl(MethodImplOptions.NoInlining)]
    static FighterSkillsInfo()
    {
        MIN_SKILLS = 2;
    }
	#region Public Functions
    [MethodImpl(MethodImplOptions.NoInlining)]
	public bool Initialize (AbstractFighter _fighter)
	{
        // No clones are made here, so StopAll then does nothing.
        if (_fighter.activeSkills.Count == 0)
        {
            gameObject.SetActive(false);
            return false;
        }

        //Skills copy management. We need as many copies as what we have on the enemy or enough for the required minimum amount,
        //the one with more skills
        int maxAmount = _fighter.activeSkills.Count >= MIN_SKILLS ? _fighter.activeSkills.Count : MIN_SKILLS;

        for (int i = 0; i < maxAmount; ++i)
        {
            ActiveSkillSO skillSo = null;

            if (i < _fighter.activeSkills.Count)
            {
                skillSo = _fighter.activeSkills[i];
            }

            // Clones go under the template's parent, and worldPositionStays false keeps their
            // local layout.
            SkillCombatInfo skillInfo = Object.Instantiate(skillCombatInfo);
            skillInfo.transform.SetParent(skillCombatInfo.transform.parent, false);

            if (skillSo != null)
            {
                skillInfo.Initialize(skillSo, _fighter);
            }
            else
            {
                skillInfo.Initialize(_fighter);
            }

            skillCombatInfoCopies.Add(skillInfo);
        }

        // The template is hidden after cloning, so only the copies show.
        skillCombatInfo.gameObject.SetActive(false);

        fighterName.text = _fighter.GetFighterName();
        fighterName.ArabicFix();

        return true;

	}

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void StopAll()
    {
        for (int i = 0; i < skillCombatInfoCopies.Count; ++i)
        {
            skillCombatInfoCopies[i].StopAll();
        }
    }
	#endregion
}
#endregion
