/*
 * Fills the clan-league prize tooltip just before it is shown. ConfigureTooltip writes reward
 * amounts from clanRewards into five prize labels and sets a localized clamp message, then Show
 * hands off to the base tooltip.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class ClanPrizesTooltip : GFFTooltip
{
    public override Tooltip Show(RectTransform _target, Vector2 _offset, ToolTipManager.TOOLTIP_POSITION _toolTipPosition, System.Action _doAnimation)
    {
        ConfigureTooltip();

        return base.Show(_target, _offset, _toolTipPosition, _doAnimation);
    }

    public void ConfigureTooltip()
    {
        if (clanRewards != null)
        {
            // Labels keep their previous text when clanRewards is null or empty; once the list is
            // non-empty, indices 0 to 4 are requested whatever its count.
            if (clanRewards.rewards.Count > 0)
            {
                prize1.text = clanRewards.GetAmountOfReward(0).ToString();
                prize2.text = clanRewards.GetAmountOfReward(1).ToString();
                prize3.text = clanRewards.GetAmountOfReward(2).ToString();
                prize4.text = clanRewards.GetAmountOfReward(3).ToString();
                prize5.text = clanRewards.GetAmountOfReward(4).ToString();
            }
        }

        clamptext.text = RebornLocalization.Get("CLAN_LEAGUE_CLAMP_INFO", GameFSM.Instance.GameVars.fameClampLeagueEvent.ToString());
        clamptext.ArabicFix();
    }
}
