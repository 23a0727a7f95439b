/*
 * Builds the clan perks tab: a header with flag, XP bar, name, level and summary values, then one
 * row per level of every perk, ordered by unlock level. Summary values whose perk is currently
 * active are recoloured. OnDisable destroys every row so the next Initialize starts from an empty
 * list instead of duplicating rows. A null clan argument falls back to Clan.Current.
 */
using System;
using System.Collections.Generic;

using Reborn.TaskManaging;

using UnityEngine;
using UnityEngine.UI;

public partial class ClanWindowPerksContent : ClanWindowBaseContent
{
    public void OnDisable()
    {
        for (int count = 0; count < elements.Count; count++)
        {
            Destroy(elements[count].gameObject);
        }

        elements.Clear();
    }

    public void Initialize(ClanWindow mainWindow, Clan clan)
    {
        base.Initialize(mainWindow);
        if (clan == null)
        {
            clan = Clan.Current;
        }
        this.m_flag.RefreshContent(clan.bannerBase64, 0);
        this.m_flag.ConfigureXpBar(PerksManager.instance.GetLevelClan(), clan.xp);
        this.m_clanName.text = clan.teamName;
        this.m_clanLevel.text = (PerksManager.instance.GetLevelClan() + 1).ToString();
        this.m_orbsRequestLimit.text = string.Format("{0} {1}", mainWindow.clanBuilding.GetCalculatedMaxRequestOrbs().ToString(), RebornLocalization.Get("ORBS"));
        this.m_orbsDonationLimit.text = string.Format("{0} {1}", OrbRequest.GetCalculatedMaxDonation().ToString(), RebornLocalization.Get("ORBS"));

        // Passed to FromHours, so the base is 11 hours; a bonusValue of 0.2 gives 8.8 hours, shown
        // as 31680 seconds formatted. The empty second callback leaves the base unchanged.
        float cooldownMins = 11f;
        PerksManager.instance.PerkAction(PerkType.DONATION_ORBS_TIME, (Perk perk, Perk.Data perkData) =>
        {
            cooldownMins = 11f * (1f - perkData.bonusValue);
        }, () => { });

        TimeSpan timeSpan = TimeSpan.FromHours((double)cooldownMins);
        this.m_orbsRequestTime.text = Task<ResourceTypes>.GetFormatedDate((float)timeSpan.TotalSeconds);

        m_trainingTimeReduction.text = string.Format("{0}%", PerksManager.instance.GetPerkValueInCurrenteLevel(PerkType.TRAINING_TIME));
        m_autoHealing.text = string.Format("{0}%", PerksManager.instance.GetPerkValueInCurrenteLevel(PerkType.HEALING));

        // Each level of each perk gets its own row, so a perk with three levels adds three rows.
        Perk[] allPerks = PerksManager.instance.GetAllPerks();
        int m;
        for (m = 0; m < allPerks.Length; m++)
        {
            for (int n = 0; n < allPerks[m].Levels.Length; n++)
            {
                this.InstantiateAndInitializePerkTemplate(allPerks[m], n);
            }
        }
        // List.Sort is not stable, so rows with equal unlock levels may not keep their creation
        // order.
        this.elements.Sort(ClanWindowPerksContent.CompareTemplates());

        int i;
        // Sibling order drives the layout, so this makes the on-screen order match the sorted
        // list.
        for (i = 0; i < this.elements.Count; i++)
        {
            this.elements[i].transform.SetSiblingIndex(i);
        }

        int j;
        // Everything is reset to the inactive colour first, then only values backed by an active
        // perk are recoloured below.
        for (j = 0; j < allValuesText.Count; j++)
        {
            allValuesText[j].color = m_colorForInactivePerk;
        }

        List<PerksManager.PerkData> activePerks = PerksManager.instance.GetActivePerks();

        for (int k = 0; k < activePerks.Count; k++)
        {
            switch (activePerks[k].perk.BoosterType)
            {
                case PerkType.MAX_DONATION_ORBS:
                    m_orbsDonationLimit.color = m_colorForActivePerk;
                    break;
                case PerkType.TRAINING_TIME:
                    m_trainingTimeReduction.color = m_colorForActivePerk;
                    break;
                case PerkType.HEALING:
                    m_autoHealing.color = m_colorForActivePerk;
                    break;
                case PerkType.MAX_ORBS_PETITION:
                    m_orbsRequestLimit.color = m_colorForActivePerk;
                    break;
                case PerkType.DONATION_ORBS_TIME:
                    m_orbsRequestTime.color = m_colorForActivePerk;
                    break;
            }
        }
    }

    private void InstantiateAndInitializePerkTemplate(Perk perk, int perkLevel)
    {
        // The template is enabled so the clone starts active, then hidden again afterwards so the
        // template itself never shows.
        this.m_perkTemplate.gameObject.SetActive(true);
        ClanWindowPerkTemplate clanWindowPerkTemplate = UnityEngine.Object.Instantiate<ClanWindowPerkTemplate>(this.m_perkTemplate);
        // Clones share the template's parent; scale and position are reset after reparenting.
        clanWindowPerkTemplate.transform.SetParent(this.m_perkTemplate.transform.parent);
        clanWindowPerkTemplate.transform.localScale = UnityEngine.Vector3.one;
        clanWindowPerkTemplate.transform.localPosition = UnityEngine.Vector3.zero;
        clanWindowPerkTemplate.Initialize(perk, perkLevel, PerksManager.instance.GetLevelClan());
        this.elements.Add(clanWindowPerkTemplate);
        this.m_perkTemplate.gameObject.SetActive(false);
    }

    private static Comparison<ClanWindowPerkTemplate> CompareTemplates()
    {
        return (ClanWindowPerkTemplate x, ClanWindowPerkTemplate y) => x.LevelToUnlock.CompareTo(y.LevelToUnlock);
    }
}
