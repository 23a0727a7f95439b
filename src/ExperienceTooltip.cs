/*
 * Fills the experience tooltip with the player's city level and current versus needed XP after the
 * base tooltip is shown.
 */
using UnityEngine;

public partial class ExperienceTooltip : GFFTooltip
{
    public override Tooltip Show(RectTransform _target, Vector2 _offset, ToolTipManager.TOOLTIP_POSITION _toolTipPosition, System.Action _doAnimation)
    {
        Tooltip tooltip = base.Show(_target, _offset, _toolTipPosition, _doAnimation);
        if(expModule == null)
        {
            expModule = GameFSM.Instance.prefabs.cityExperienceModule;
        }
        UserInfo info = GameFSM.Instance.cityState.UserInfo;
        // The +1 turns GetLevel's result into the displayed level, and that same number is passed
        // to GetNeededExpToLevelUp.
        int level = expModule.GetLevel(info.GetXp(false), false) + 1;

        levelTxt.text = level.ToString();
        experienceTxt.text = Mathf.CeilToInt((expModule.GetCurrentLevelExp(info.GetXp(false)))) + "/" + Mathf.CeilToInt((expModule.GetNeededExpToLevelUp(level)));
        
        return tooltip;
    }
}
