/*
 * Fills a statue offer panel from one ItemOrLootTable entry. It first writes the quantity, and the
 * localized name, into whichever of three text fields are assigned. It then matches the item path
 * against five statue paths to pick a sprite, show or hide the description, and color every
 * gradient. A path that matches none of the five leaves the sprite, description and gradients
 * unchanged. SetGradientColors reads parallel top and bottom color arrays by rarity, with slot 5
 * kept for the equipped statue.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

using static ChestReward;

public partial class GameOfferWindowHighlightedStatueCentralStatue : MonoBehaviour
{
    public void Initialize(ItemOrLootTable _statue)
    {
        if (highlightedStatueText != null)
        {
            // The StatueSO is loaded from Resources by the item path only when the name text
            // exists, because its key is needed only for the localized name.
            StatueSO statueSO = Resources.Load<StatueSO>(_statue.itemOrPath);
            string statueKey = statueSO.key;

            // Example: a quantity of 3 and a localized name "Gold" give "x3 Gold".
            highlightedStatueText.text = string.Format("x{0} {1}", _statue.quantityOrRolls.ToString(), RebornLocalization.Get(statueKey));
            highlightedStatueText.ArabicFix();
        }

        if (highlightedStatueQuantity != null)
        {
            highlightedStatueQuantity.text = string.Format("x{0}", _statue.quantityOrRolls.ToString());
        }

        if (quantityText != null)
        {
            quantityText.text = string.Format("x{0}", _statue.quantityOrRolls.ToString());
        }

        // Sprite indexes run from 0 for wood up to 4 for the equipped statue, so statuesSprites
        // needs at least five entries.
        switch (_statue.itemOrPath)
        {
            case "Statues/Fighter_Statue_Equiped":

                highlightedStatueImage.sprite = statuesSprites[4];

                if (highlightedStatueDesc != null)
                {
                    highlightedStatueDesc.gameObject.SetActive(true);
                }

                // The equipped statue passes R2, but the true flag makes SetGradientColors use
                // slot 5, so the rarity is not used here.
                for (int i = 0; i < coloredStatueGradient.Length; i++)
                {
                    SetGradientColors(coloredStatueGradient[i], Rarity.R2, true);
                }

                break;

            case "Statues/Fighter_Statue_Gold":

                highlightedStatueImage.sprite = statuesSprites[3];

                if (highlightedStatueDesc != null)
                {
                    highlightedStatueDesc.gameObject.SetActive(false);
                }

                for (int i = 0; i < coloredStatueGradient.Length; i++)
                {
                    SetGradientColors(coloredStatueGradient[i], Rarity.R5);
                }

                break;

            case "Statues/Fighter_Statue_Silver":

                highlightedStatueImage.sprite = statuesSprites[2];

                if (highlightedStatueDesc != null)
                {
                    highlightedStatueDesc.gameObject.SetActive(false);
                }

                for (int i = 0; i < coloredStatueGradient.Length; i++)
                {
                    SetGradientColors(coloredStatueGradient[i], Rarity.R4);
                }
                break;

            case "Statues/Fighter_Statue_Marble":

                highlightedStatueImage.sprite = statuesSprites[1];

                if (highlightedStatueDesc != null)
                {
                    highlightedStatueDesc.gameObject.SetActive(false);
                }

                for (int i = 0; i < coloredStatueGradient.Length; i++)
                {
                    SetGradientColors(coloredStatueGradient[i], Rarity.R3);
                }

                break;
            case "Statues/Fighter_Statue_Wood":
                highlightedStatueImage.sprite = statuesSprites[0];

                if (highlightedStatueDesc != null)
                {
                    highlightedStatueDesc.gameObject.SetActive(false);
                }

                for (int i = 0; i < coloredStatueGradient.Length; i++)
                {
                    SetGradientColors(coloredStatueGradient[i], Rarity.R2);
                }

                break;
        }
    }

    /// <summary>
    /// Sets both gradient vertices from the color arrays at the Rarity's integer value, or at index
    /// 5 when _isEquipped is set. Both arrays therefore need an entry at every index that is used.
    /// </summary>
    private void SetGradientColors(
        UnityEngine.UI.GradientV2 _gradient,
        Rarity _rarity,
        bool _isEquipped = false)
    {
        if (_isEquipped)
        {
            _gradient.vertex1 = bottomColorForGradientByRarity[5];
            _gradient.vertex2 = topColorForGradientByRarity[5];
        }
        else
        {
            _gradient.vertex1 = bottomColorForGradientByRarity[(int)_rarity];
            _gradient.vertex2 = topColorForGradientByRarity[(int)_rarity];
        }
        // The gradient is enabled every time, so the colors show even if it started disabled.
        _gradient.enabled = true;
    }
}
