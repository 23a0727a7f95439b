/*
 * Lays out an offer's reward contents in a panel. The guaranteed equipables go to an item scroll,
 * and either the best statue or the best booster is featured on its own. Initialize records every
 * entry already on screen in itemsShown, so GetContentNumOfItems counts only what is left. That
 * count decides whether the secondary scroll (content or contenWithGems) or the fallback helmet
 * image is shown. Offers with statues use the statue layout with the hard coin amount; the rest
 * feature a booster. RestartContent, which Close also calls, destroys the objects in garbage and
 * closes the three child scrolls.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class GameOfferItemsScrollLayoutContent : MonoBehaviour
{

    /// <summary>
    /// Restarts the content.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void RestartContent()
    {
        // DestroyImmediate removes each object at once, before the child scrolls are closed and
        // the list is cleared.
        for (int i = 0; i < garbage.Count; i++)
        {
            DestroyImmediate(garbage[i]);
        }
        garbage.Clear();
        guaranteeItems.Close();
        content.Close();
        contenWithGems.Close();
    }

    public void Initialize(ChestReward.ChestRewardInfo contentFromOffer)
    {
        offerContent = contentFromOffer;

        guaranteeItems.Initialize(offerContent);

        // Equipables are shown by guaranteeItems, so they are marked as shown and excluded from
        // the remaining count.
        for (int i = 0; i < offerContent.guaranteeEquipable.Count; i++)
        {
            itemsShown.Add(offerContent.guaranteeEquipable[i]);
        }

        // The statue layout is chosen whenever the offer has any statue. SetHighlightedStatue adds
        // the featured statue to itemsShown before the count below.
        if (offerContent.guaranteeStatues.Count > 0)
        {
            highlightedBooster.gameObject.SetActive(false);
            guaranteeContent.SetActive(true);
            SetHighlightedStatue();
            // In this layout the hard coins sit beside the statue, so they do not decide whether
            // the secondary scroll appears.
            hardCoinsQuantity.text = string.Format("+{0}", offerContent.hardCoinsContent.ToString());

            if (GetContentNumOfItems(offerContent, itemsShown) > 0)
            {
                content.gameObject.SetActive(true);
                plus.SetActive(true);
                contenWithGems.gameObject.SetActive(false);
                helmetImage.gameObject.SetActive(false);

                content.Initialize(offerContent, itemsShown);
            }
            else
            {
                helmetImage.gameObject.SetActive(true);
                plus.SetActive(false);
                content.gameObject.SetActive(false);
                contenWithGems.gameObject.SetActive(false);
            }
        }
        else
        {
            // Without statues a booster is featured. SetHighlightedBooster hides it again if the
            // offer has no boosters.
            highlightedBooster.gameObject.SetActive(true);
            guaranteeContent.SetActive(false);
            SetHighlightedBooster();

            // Here hard coins alone are enough to show contenWithGems, because that scroll also
            // displays them.
            if (offerContent.hardCoinsContent > 0 || GetContentNumOfItems(offerContent, itemsShown) > 0)
            {
                contenWithGems.gameObject.SetActive(true);
                content.gameObject.SetActive(false);
                helmetImage.gameObject.SetActive(false);
                plus.SetActive(true);

                contenWithGems.Initialize(offerContent, itemsShown);
            }
            else
            {
                helmetImage.gameObject.SetActive(true);
                plus.SetActive(false);
                content.gameObject.SetActive(false);
                contenWithGems.gameObject.SetActive(false);
            }

        }

    }

    public void Close(bool _withAnimation = true)
    {
        RestartContent();
    }

    private void SetHighlightedStatue()
    {
        // The quantity is read from the featured statue.
        int _statueIndex = GetBetterStatueIndexAndAddedToProcessList();
        statueQuantity.text = string.Format("x{0}", offerContent.guaranteeStatues[_statueIndex].quantityOrRolls.ToString());
        highlightedStatue.Initialize(offerContent.guaranteeStatues[_statueIndex]);
    }

    private void SetHighlightedBooster()
    {
        if (offerContent.guaranteeBoosters.Count == 0)
        {
            highlightedBooster.gameObject.SetActive(false);
            return;
        }
        // A new reward info holding only the chosen booster makes highlightedBooster display that
        // single entry.
        ChestReward.ChestRewardInfo _boosters = new ChestReward.ChestRewardInfo();
        _boosters.guaranteeBoosters.Add(GetBetterBoosterAndRemoveFromList(offerContent.guaranteeBoosters));
        highlightedBooster.Initialize(_boosters);
    }

    /// <summary>
    /// Counts statues, forge stones, boosters and consumables not found in _exceptions, plus one if
    /// there is any customization wildcard. For example, 2 statues with one already shown, plus 1
    /// booster and a wildcard, gives 3.
    /// </summary>
    private int GetContentNumOfItems(ChestReward.ChestRewardInfo _content, List<ChestReward.ItemOrLootTable> _exceptions)
    {
        int _numOfItems = 0;
        for (int i = 0; i < _content.guaranteeStatues.Count; i++)
        {
            if (!_exceptions.Contains(_content.guaranteeStatues[i]))
            {
                _numOfItems += 1;
            }
        }
        for (int i = 0; i < _content.guaranteeForgeStone.Count; i++)
        {
            if (!_exceptions.Contains(_content.guaranteeForgeStone[i]))
            {
                _numOfItems += 1;
            }
        }
        for (int i = 0; i < _content.guaranteeBoosters.Count; i++)
        {
            if (!_exceptions.Contains(_content.guaranteeBoosters[i]))
            {
                _numOfItems += 1;
            }
        }
        for (int i = 0; i < _content.guaranteeConsumables.Count; i++)
        {
            if (!_exceptions.Contains(_content.guaranteeConsumables[i]))
            {
                _numOfItems += 1;
            }
        }
        if (_content.guaranteeCustomizationWildCard > 0)
        {
			_numOfItems += 1;
        }
        return _numOfItems;
    }


    protected int GetBetterStatueIndexAndAddedToProcessList()
    {
        // Rank by path: Equiped 6, Gold 5, Silver 4, Marble 3, Wood 2.
        int _baseValue = 0;

        int _statueRatity = 0;
        int _betterIndex = 0;

        for (int i = 0; i < offerContent.guaranteeStatues.Count; i++)
        {

            // A path not listed here keeps the rank of the previous statue, since _baseValue is
            // not reset between entries.
            switch (offerContent.guaranteeStatues[i].itemOrPath)
            {
                case "Statues/Fighter_Statue_Gold":
                    _baseValue = 5;
                    break;
                case "Statues/Fighter_Statue_Equiped":
                    _baseValue = 6;
                    break;
                case "Statues/Fighter_Statue_Silver":
                    _baseValue = 4;
                    break;
                case "Statues/Fighter_Statue_Marble":
                    _baseValue = 3;
                    break;
                case "Statues/Fighter_Statue_Wood":
                    _baseValue = 2;
                    break;
            }

            // The strict comparison keeps the first statue on ties. For example, [Wood, Gold,
            // Gold] picks index 1.
            if (_baseValue > _statueRatity)
            {

                _statueRatity = _baseValue;
                _betterIndex = i;
            }

        }

        // Marking the featured statue as shown removes it from the remaining-item count.
        if (!itemsShown.Contains(offerContent.guaranteeStatues[_betterIndex]))
        {

            itemsShown.Add(offerContent.guaranteeStatues[_betterIndex]);
        }
        return _betterIndex;

    }


    protected ChestReward.ItemOrLootTable GetBetterBoosterAndRemoveFromList(List<ChestReward.ItemOrLootTable> _boosters)
    {
        ChestReward.ItemOrLootTable _boosterToReturn = new ChestReward.ItemOrLootTable();

        Rarity _boosterRarity = Rarity.R1;
        Rarity _maxRarityFound = Rarity.R1;
        int _maxIndex = 0;

        // The lowest baseLootWeight seen so far; it starts at float.MaxValue so the first booster
        // always qualifies.
        float _maxWins = float.MaxValue;

        for (int i = 0; i < _boosters.Count; i++)
        {
            ConsumableBoosterPrefab _boosterPrefab = GFFConsumableItemManager.Instance.GetConsumablePrefab<ConsumableBoosterPrefab>(_boosters[i].itemOrPath);

            _boosterRarity = _boosterPrefab.GetRarity();

            // A booster replaces the current pick only if its rarity is at least as high and its
            // loot weight is lower. For example, A (R2, weight 10) is picked, then B (R3, weight
            // 20) is not, because 20 is not below 10.
            if (_boosterRarity >= _maxRarityFound)
            {
                if (_boosterPrefab.GetComponent<AutoDynamicLootItem>().baseLootWeight < _maxWins)
                {
                    _maxRarityFound = _boosterRarity;
                    _maxIndex = i;
                    _maxWins = _boosterPrefab.GetComponent<AutoDynamicLootItem>().baseLootWeight;
                }

            }

        }
        // The caller returns early when the list is empty, so index 0 always exists here.
        _boosterToReturn = _boosters[_maxIndex];
        itemsShown.Add(_boosterToReturn);

        return _boosterToReturn;
    }

}
