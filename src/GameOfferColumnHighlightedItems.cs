/*
 * Builds the highlighted-items strip of an offer window from a chest reward's guaranteed statues
 * and gem content. Initialize counts the entries and hides the strip when there are none.
 * Otherwise it picks one of two scroll containers by that count, clones statue cards into it
 * through InstatntiateStatues and reparents the gems object into the same container. Spawned cards
 * are kept in garbage so Close can destroy them.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class GameOfferWindowHighlightedItems : MonoBehaviour
{
    public void Initialize(ChestReward.ChestRewardInfo _offer, ref List<ChestReward.ItemOrLootTable> _alredyShow)
    {
        // The count includes every guaranteed statue, even those later skipped for low rarity,
        // plus one for gems. For example, two statues with gems gives 3, which selects
        // scroll3ItemsOrMore.
        int counter = _offer.guaranteeStatues.Count;

        // COUNT GEMS
        if (_offer.hardCoinsContent > 0)
        {
            counter++;
        }

        if (counter == 0)
        {
            gameObject.SetActive(false);
            return;
        }

        // SELECT CORRECT SCROLL
        if (counter > 2)
        {
            currentScroll = scroll3ItemsOrMore;
            scroll2ItemsOrLess.gameObject.SetActive(false);
            scroll3ItemsOrMore.gameObject.SetActive(true);
        }
        else
        {
            currentScroll = scroll2ItemsOrLess;
            scroll2ItemsOrLess.gameObject.SetActive(true);
            scroll3ItemsOrMore.gameObject.SetActive(false);
        }

        // INSTANTIATE GUARANTEED STATUES
        InstatntiateStatues(_offer, _alredyShow);

        // PARENT GEMS TO SELECTED SCROLL
        if (_offer.hardCoinsContent > 0)
        {
            gemsPrefab.SetActive(true);
            gemsPrefab.transform.SetParent(currentScroll);
            // Scale and position are reset after reparenting so the gems object sits in the new
            // container's layout.
            gemsPrefab.transform.localScale = Vector3.one;
            gemsPrefab.transform.localPosition = Vector3.zero;

            gemsQuantity.text = string.Format("+{0}", _offer.hardCoinsContent.ToString());
        }
        else
        {
            gemsPrefab.SetActive(false);
        }
    }

    public void Close()
    {
        // Destroys every card spawned by InstatntiateStatues and empties the list, so a later
        // Initialize starts with no clones.
        for (int i = 0; i < garbage.Count; i++)
        {
            Destroy(garbage[i]);
        }
        garbage.Clear();
    }

    public void InstatntiateStatues(ChestReward.ChestRewardInfo _offer, List<ChestReward.ItemOrLootTable> _alredyShow)
    {
        // The template is active only while cloning, so the clones start active and the template
        // itself is hidden again afterwards.
        statueTemplate.gameObject.SetActive(true);

        for (int i = 0; i < _offer.guaranteeStatues.Count; i++)
        {
            ChestReward.ItemOrLootTable guaranteedStatue = _offer.guaranteeStatues[i];

            // Only statues with rarity strictly above minRarity get a card, and those are appended
            // to _alredyShow so the caller can see which entries were shown here.
            if (guaranteedStatue.rarity > minRarity)
            {
                GameOfferWindowHighlightedStatueCentralStatue statue = Instantiate(statueTemplate);
                statue.transform.SetParent(currentScroll);
                statue.transform.localScale = Vector3.one;
                statue.transform.localPosition = Vector3.zero;
                statue.Initialize(guaranteedStatue);

                _alredyShow.Add(_offer.guaranteeStatues[i]);
                cont++;

                garbage.Add(statue.gameObject);
            }
        }

        statueTemplate.gameObject.SetActive(false);
    }

}
