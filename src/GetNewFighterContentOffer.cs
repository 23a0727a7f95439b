/*
 * Fills a fighter offer panel from one offer. It binds the buy button to the offer's shop item and
 * totals the guaranteed statue and equipable rolls. Those totals and the customization wildcard
 * count appear as "xN" labels and in a localized summary, and the first guaranteed entries choose
 * the statue sprite and the weapon tint.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class GetNewFighterContentOffer : MonoBehaviour
{
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void Initialize(GladiatorOfferStructure offer)
    {
        m_buybutton.shopItem = offer.GetShopItem();
        m_buybutton.Init();

        int statuesAmount = 0;
        int weaponsAmount = 0;

        // Sums quantityOrRolls over every guaranteed statue entry; entries of 2 and 3 give a label
        // of "x5".
        for (int i = 0; i < offer.GetChestReward().guaranteeStatues.Count; i++)
        {
            statuesAmount += offer.GetChestReward().guaranteeStatues[i].quantityOrRolls;
        }

        for (int i = 0; i < offer.GetChestReward().guaranteeEquipable.Count; i++)
        {
            weaponsAmount += offer.GetChestReward().guaranteeEquipable[i].quantityOrRolls;
        }

        int customizationAmount = offer.GetChestReward().guaranteeCustomizationWildCard;

        m_statuesText.text      = string.Format("x{0}", statuesAmount.ToString());
        m_weaponsText.text      = string.Format("x{0}", weaponsAmount.ToString());
        m_customizationText.text = string.Format("x{0}", customizationAmount.ToString());

        // Element order matters: the localized text receives statues, weapons and customization
        // counts in that position.
        string[] containsLocElements = new string[] { statuesAmount.ToString(), weaponsAmount.ToString(), customizationAmount.ToString() };

        m_containsText.text = RebornLocalization.Get("GET_NEW_GLADIATOR_CONTAINS", containsLocElements);

        // Only the first statue entry picks the sprite, so the list needs at least one element; an
        // id matching no case leaves the current sprite unchanged.
        string statueId = offer.GetChestReward().guaranteeStatues[0].itemOrPath;
        switch (statueId)
        {
            case "Statues/Fighter_Statue_Silver":
                statueImage.sprite = statues[2];
                break;
            case "Statues/Fighter_Statue_Marble":
                statueImage.sprite = statues[1];
                break;
            case "Statues/Fighter_Statue_Wood":
                statueImage.sprite = statues[0];
                break;
            case "Statues/Fighter_Statue_Equiped":
                statueImage.sprite = statues[4];
                break;         
            case "Statues/Fighter_Statue_Gold":
                statueImage.sprite = statues[3];
                break;
        }

        // The weapon icon is tinted by the rarity of the first guaranteed equipable, so that list
        // also needs at least one element.
        m_weaponsImage.color = GFFEquipableItemManager.Instance.GetColorForRarity(offer.GetChestReward().guaranteeEquipable[0].rarity);
    }
}
