/*
 * Fills one row of the clan list from a Clan payload and sends clicks on that row to the owning
 * ClanWindow. Initialize must run before any click, because it stores the window and the clan that
 * OnClickClanButton later reads. It copies the clan's stats into the labels and hands the join
 * button the listed clan plus the player's current clan id. It also picks one of two background
 * colours from the parity flag and a permission label from the clan's open flag.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public partial class ClanWindowJoinClanTemplate : MonoBehaviour 
{
    public void OnEnable()
    {
        clanButton.OnClickEvent += OnClickClanButton;
    }

    public void OnDisable()
    {
        clanButton.OnClickEvent -= OnClickClanButton;
    }

    public void Initialize (System.Object payload, ClanWindow _window, bool _isPar)
    {
        Clan resultClan;

        mainWindow = _window;

        // A null payload skips the whole block, so the labels keep their old text and clanData
        // stays unset, but mainWindow is still assigned.
        resultClan = (Clan)payload;
        if (resultClan != null)
        {
            clanData = resultClan;
            
            clanName.text = resultClan.teamName;
            RebornLocalizationExt.ArabicFix(clanName);

            clanBanner.RefreshContent(resultClan.bannerBase64, Clan.CalculateLevel(resultClan.xp));

            // Zero or negative fame is shown as a dash rather than a number.
            if(resultClan.totalFame > 0)
            {
                clanFame.text = resultClan.totalFame.ToString();
            }
            else
            {
                clanFame.text = "-";
            }

            
            clanPower.text = resultClan.totalPrestige.ToString();
            // The member limit is fixed at 50 here, e.g. 12 members shows "12 / 50".
            clanMembers.text = string.Format("{0} / {1}", resultClan.members.Count, 50);
            
            description.text = resultClan.description;
            RebornLocalizationExt.ArabicFix(description);

            clanMasterName.text = resultClan.ownerName;
            RebornLocalizationExt.ArabicFix(clanMasterName);

            if(Clan.Current != null)
            {
                joinButton.Initialize(resultClan, (Clan.Current != null), Clan.Current.teamId, mainWindow);
            }
            else
            {
                // With no current clan, the join button gets false and an empty team id.
                joinButton.Initialize(resultClan, false, string.Empty, mainWindow);
            }                

            // The caller sets this flag for even list indices, so neighbouring rows alternate
            // colours.
            if (_isPar)
            {
                background.color = parColor;
            }
            else
            {
                background.color = noParColor;
            }

            if (resultClan.isOpen)
            {
                kindOfClan.text = RebornLocalization.Get(CLAN_PERSMISSION_ANYONE);
                RebornLocalizationExt.ArabicFix(kindOfClan);
            }
            else
            {
                kindOfClan.text = RebornLocalization.Get(CLAN_PERSMISSION_REQUEST);
                RebornLocalizationExt.ArabicFix(kindOfClan);
            }
        }
    }

    /// <summary>
    /// Clicking your own clan opens the member view. Any other clan, or any clan while you are in
    /// none, opens the visitor view for the stored clan.
    /// </summary>
    public void OnClickClanButton(GameObject _source)
    {
        if(Clan.Current != null)
        {
            if(clanData.teamId == Clan.Current.teamId)
            {
                mainWindow.MyClanState();
            }
            else
            {
                mainWindow.MyClanStateAsVisitor(clanData);
            }
        }
        else
        {
            mainWindow.MyClanStateAsVisitor(clanData);
        }
    }
}
