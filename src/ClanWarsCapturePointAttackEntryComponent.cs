/*
 * Fills one row of a clan-war attacker list from an attacker entry. The row shows a 1-based rank,
 * a background colour, a team-coloured score and banner, the attacker name and the attack count.
 */
using UnityEngine;

public partial class ClanWarsCapturePointAttackEntryComponent : MonoBehaviour
{
    public void Configure(int _index, ClanWarDetails.WarAttackerEntry _capturePointAttackEntries)
    {
        indexText.text = string.Format("{0}.", (_index + 1).ToString());
        // Even indices give a whole number (4 / 2f = 2) and odd ones do not (3 / 2f = 1.5), so the
        // rows alternate colours.
        if (_index / 2f == (int)(_index / 2f))
        {
            backgrounfImage.color = parColor;
        }
        else
        {
            backgrounfImage.color = noParColor;
        }
        // This runs after the alternation, so the current member's row colour replaces the
        // even/odd colour.
        if (_capturePointAttackEntries.id == Clan.CurrentMember.id)
        {
            backgrounfImage.color = playerParColor;
        }
        bool isYourTeam = _capturePointAttackEntries.isYourTeam;
        if (isYourTeam)
        {
            score.color = myTeamColor;
            flag.RefreshContent(ClanWarsManager.Instance.MyTeam.bannerBase64, Clan.GetLevel());
        }
        else
        {
            score.color = enemyColor;
            flag.RefreshContent(ClanWarsManager.Instance.EnemyTeam.bannerBase64, Clan.CalculateLevel(ClanWarsManager.Instance.EnemyTeam.xp));
        }
        attackerName.text = _capturePointAttackEntries.name;
        RebornLocalizationExt.ArabicFix(attackerName);
        score.text = string.Format("{0}", Mathf.Abs(_capturePointAttackEntries.score).ToString());
        attackAmount.text = _capturePointAttackEntries.attackCount.ToString();
    }
}
