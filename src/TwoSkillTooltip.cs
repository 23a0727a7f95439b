/*
 * Fills the two skill slots of a tooltip after the base class has shown it. It reads the active
 * skills from the TwoSkillTooltipButton on the target, loads each skill asset, and writes the icon
 * plus the localized description, with a fixed suffix, into slot one or slot two. The number of
 * skills that loaded then decides which slots stay visible. If the target has no such button, the
 * base result comes back and the slots keep whatever they last held.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class TwoSkillTooltip : GFFTooltip
{
    public override Tooltip Show(RectTransform _target, Vector2 _offset, ToolTipManager.TOOLTIP_POSITION _toolTipPosition,
        System.Action _doAnimation)
    {
        var result = base.Show(_target, _offset, _toolTipPosition, _doAnimation);

        var button = _target.GetComponent<TwoSkillTooltipButton>();

        if (button != null)
        {
            // The index counts only skills whose asset loaded, because the continue below skips
            // the increment. If three skills are listed and the first fails, the other two fill
            // slots one and two.
            var index = 0;
            foreach (var activeSigunitSkill in button.fighterData.activeSkills)
            {
                var skillScriptableObject = FighterManager.Instance.LoadSkill(activeSigunitSkill.Key, false);
                if (skillScriptableObject == null) continue;
                if (index == 0)
                {
                    skill1.sprite = skillScriptableObject.spriteIcon;
                    descr1.text = skillScriptableObject.GetLocalizedDescriptionWithValues(activeSigunitSkill.Value);
                    var toAdd = RebornLocalization.Get("ACTIVE_SKILL_TOOLTIP");
                    descr1.text += toAdd;
                    descr1.ArabicFix();
                }
                else if(index == 1)
                {
                    skill2.sprite = skillScriptableObject.spriteIcon;
                    descr2.text = skillScriptableObject.GetLocalizedDescriptionWithValues(activeSigunitSkill.Value);
                    var toAdd = RebornLocalization.Get("ACTIVE_SKILL_TOOLTIP");
                    descr2.text += toAdd;
                    descr2.ArabicFix();
                }

                // Skills past the second still raise the index but are not drawn.
                index++;
            }
            
            // At zero, slot one shows a no-skills text instead of a skill, and its icon is hidden.
            if (index == 0)
            {
                descr1.gameObject.SetActive(true);
                descr1.text = RebornLocalization.Get("NO_SKILLS_YET_TOOLTIP");
                descr1.ArabicFix();
                skill1.gameObject.SetActive(false);
                skill2.gameObject.SetActive(false);
                descr2.gameObject.SetActive(false);
            }else if (index == 1)
            {
                skill1.gameObject.SetActive(true);
                descr1.gameObject.SetActive(true); 
                skill2.gameObject.SetActive(false);
                descr2.gameObject.SetActive(false);
            }
            else
            {
                skill1.gameObject.SetActive(true);
                descr1.gameObject.SetActive(true);
                skill2.gameObject.SetActive(true);
                descr2.gameObject.SetActive(true);
            }
        }
        
        return result;
    }
}
