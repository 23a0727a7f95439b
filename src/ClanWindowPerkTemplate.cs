/*
 * Fills one perk row for a given perk level: name, icon, description, stars and locked or unlocked
 * look. The perk is checked against clanLevel + 1, the same offset the perks tab uses when it
 * displays the clan level. LevelToUnlock is exposed so the perks tab can sort rows. Locked rows
 * hide the icon, show the lock and unlock text, and swap listed graphics to a disabled material.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class ClanWindowPerkTemplate : MonoBehaviour
{
    public int LevelToUnlock
    {
        get
        {
            return this.m_LevelToUnlock;
        }
        protected set
        {
            this.m_LevelToUnlock = value;
        }
    }

    public void Initialize(Perk perk, int level, int clanLevel)
    {
        this.m_perkName.text = perk.GetPerkName();

        this.m_perkIcon.sprite = perk.GetPerkIcon();

        bool perkActive = perk.isActive(level, clanLevel + 1);

        // Only these two perk types pass a fixed value into the description; every other type uses
        // the overload without it.
        int fixedValue = 0;
        switch (perk.BoosterType)
        {
            case PerkType.MAX_DONATION_ORBS:
                fixedValue = 5;
                break;
            case PerkType.MAX_ORBS_PETITION:
                fixedValue = 15;
                break;
        }

        if (fixedValue != 0)
        {
            this.m_perkDesc.text = perk.GetPerkDesc(level, fixedValue, perkActive);
        }
        else
        {
            this.m_perkDesc.text = perk.GetPerkDesc(level, perkActive);
        }

        LevelToUnlock = perk.GetPerkUnlockLevel(level);

        // Stars up to and including index level are lit, so level 0 shows one star and level 2
        // shows three.
        for (int i = 0; i < this.m_stars.Length; i++)
        {
            this.m_stars[i].enabled = (i <= level);
        }

        this.m_perkLocked.gameObject.SetActive(!perkActive);
        this.m_unlockText.gameObject.SetActive(!perkActive);
        this.m_perkIcon.gameObject.SetActive(perkActive);

        this.SetUnlocked(perkActive);

        // "[VALUE]" in the localized text becomes the unlock level; active rows get no text.
        this.m_unlockText.text = (perkActive ? null : RebornLocalization.GetAndReplace("CLAN_PERKS_UNLOK", "[VALUE]", LevelToUnlock.ToString()));
    }

    private void SetUnlocked(bool state)
    {
        // A null material returns each graphic to its default material.
        Material material = state ? null : this.m_disabledMaterial;
        int i = 0;
        while (i < this.m_graphicsToDisable.Length) {
            if (this.m_graphicsToDisable != null) {
                this.m_graphicsToDisable[i].material = material;
            }
            i++;
        }
    }
}
