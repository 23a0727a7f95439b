/*
 * Builds the scrolling list of reward modules for an offer's guaranteed contents, skipping entries
 * already shown elsewhere. Each category instantiates a module prefab, parents it under
 * contentScrollParent with unit scale and records it in garbage, which Close destroys and clears.
 * Equipment and statues get one module per entry and a forge stone only its first entry.
 * Consumables and boosters each get one summed module.
 */
using UnityEngine.UI;
using UnityEngine;
using System.Collections.Generic;

public partial class GameOfferWindowContentRandomized:MonoBehaviour {

    public void Initialize(ChestReward.ChestRewardInfo _content, List<ChestReward.ItemOrLootTable> _exceptions) {
        for(int _i = 0; _i < _content.guaranteeEquipable.Count; _i++) {
            // Entries found in _exceptions by List.Contains are not shown again here.
            if(_exceptions.Contains(_content.guaranteeEquipable[_i])) continue; 

            ShopOfferRewardsModule _equipablePiece = Instantiate(equipableReward); 
            _equipablePiece.Initialize(_content.guaranteeEquipable[_i].quantityOrRolls, _content.guaranteeEquipable[_i].rarity, string.Empty); 
            _equipablePiece.transform.SetParent(contentScrollParent); 
            _equipablePiece.transform.localScale = Vector3.one; 

            garbage.Add(_equipablePiece.gameObject); 
        }

        //the first slot will have the gems - in other cases it's a hardcoded asset
        if(contentGemsValue != null) {
            // A hardCoinsContent of zero hides the gem slot; any other value is written into it.
            if(_content.hardCoinsContent == 0) {
                contentGems.SetActive(false); 
            } else {
                contentGems.SetActive(true); 
                contentGemsValue.text = _content.hardCoinsContent.ToString(); 
            }
        }

        for(int _i = 0; _i < _content.guaranteeStatues.Count; _i++) {
            if(_exceptions.Contains(_content.guaranteeStatues[_i])) continue; 

            ShopOfferRewardsModule _statuePiece = Instantiate(statueReward); 
            _statuePiece.Initialize(_content.guaranteeStatues[_i].quantityOrRolls, _content.guaranteeStatues[_i].rarity, string.Empty); 
            // The rarity's integer value minus one picks the sprite: a value of 1 uses
            // contentStatuesSprites[0], so statue rarities must be at least 1 and within the
            // sprite array's length.
            _statuePiece.rewardImage.sprite = contentStatuesSprites[(int)_content.guaranteeStatues[_i].rarity - 1]; 
            _statuePiece.transform.SetParent(contentScrollParent); 
            _statuePiece.transform.localScale = Vector3.one; 

            garbage.Add(_statuePiece.gameObject); 
        }

        // Only the first forge stone entry is displayed, and only when that entry is not an
        // exception.
        if(_content.guaranteeForgeStone.Count > 0 && !_exceptions.Contains(_content.guaranteeForgeStone[0])) {
            ShopOfferRewardsModule _forgeStone = Instantiate(forgeStoneReward); 
            _forgeStone.numberOfItems.text = _content.guaranteeForgeStone[0].quantityOrRolls.ToString(); 
            _forgeStone.transform.SetParent(contentScrollParent); 
            _forgeStone.transform.localScale = Vector3.one; 

            garbage.Add(_forgeStone.gameObject); 
        }

        // Wildcard counts are plain numbers, not list entries, so the exception list does not
        // apply; a null prefab or a zero count skips the module.
        if(customizationWildCardReward != null && _content.guaranteeCustomizationWildCard > 0) {
            ShopOfferRewardsModule _customizationWildCard = Instantiate(customizationWildCardReward); 
            _customizationWildCard.numberOfItems.text = _content.guaranteeCustomizationWildCard.ToString(); 
            _customizationWildCard.transform.SetParent(contentScrollParent); 
            _customizationWildCard.transform.localScale = Vector3.one; 

            garbage.Add(_customizationWildCard.gameObject); 
        }

        if(forgeWildCardReward != null && _content.guaranteeForgeWildCards > 0) {
            ShopOfferRewardsModule _forgeWildCard = Instantiate(forgeWildCardReward); 
            _forgeWildCard.numberOfItems.text = _content.guaranteeForgeWildCards.ToString(); 
            _forgeWildCard.transform.SetParent(contentScrollParent); 
            _forgeWildCard.transform.localScale = Vector3.one; 

            garbage.Add(_forgeWildCard.gameObject); 
        }

        int _consumables = 0; 
        for(int _i = 0; _i < _content.guaranteeConsumables.Count; _i++) {
            if(_exceptions.Contains(_content.guaranteeConsumables[_i])) continue; 
            // Quantities of all non-excluded consumables are summed into one module: entries of 3
            // and 2 show a single x5.
            _consumables += _content.guaranteeConsumables[_i].quantityOrRolls; 
        }

        if(_consumables > 0) {
            ShopOfferRewardsModule _consumableReward = Instantiate(consumableReward); 
            _consumableReward.transform.SetParent(contentScrollParent); 
            _consumableReward.transform.localScale = Vector3.one; 
            _consumableReward.numberOfItems.text = string.Format("x{0}", _consumables.ToString()); 

            garbage.Add(_consumableReward.gameObject); 
        }

        int _boosters = 0; 
        for(int _i = 0; _i < _content.guaranteeBoosters.Count; _i++) {
            if(_exceptions.Contains(_content.guaranteeBoosters[_i])) continue; 
            _boosters += _content.guaranteeBoosters[_i].quantityOrRolls; 
        }

        // As with consumables, boosters collapse into one module, and none is created when the
        // total is 0.
        if(_boosters > 0) {
            ShopOfferRewardsModule _boosterReward = Instantiate(boosterReward); 
            _boosterReward.transform.SetParent(contentScrollParent); 
            _boosterReward.transform.localScale = Vector3.one; 
            _boosterReward.numberOfItems.text = string.Format("x{0}", _boosters.ToString()); 

            garbage.Add(_boosterReward.gameObject); 
        }


        // A missing resource prefab ends the method here; since resources are the last category,
        // only they are skipped.
        if(resourceReward == null) return; 

        foreach(ChestReward.ResourceAndQuantity _guaranteedResource in _content.guaranteeResources) {
            // Each resource entry names a ResourceReward asset loaded from Resources; entries
            // whose asset fails to load are skipped without a module.
            ResourceReward _tempReward = Resources.Load<ResourceReward>(_guaranteedResource.reward); 

            if(_tempReward == null) continue; 

            ShopOfferRewardsModule _resourceReward = Instantiate(resourceReward); 

            _resourceReward.numberOfItems.text = string.Format("x{0}", _guaranteedResource.quantity.ToString()); 
            _resourceReward.rewardImage.sprite = GFFResourcesManager.Instance.GetResourceIcon(_tempReward.resourceType).sprite; 
            // The description key is the resource type prefixed by an underscore.
            _resourceReward.description.SetKey(string.Format("_{0}", _tempReward.resourceType)); 
            _resourceReward.transform.SetParent(contentScrollParent); 
            _resourceReward.transform.localScale = Vector3.one; 

            garbage.Add(_resourceReward.gameObject); 
        }
    }

    /// <summary>
    /// Destroys every module created by Initialize and empties garbage, so the next Initialize
    /// starts from an empty list instead of adding to leftovers.
    /// </summary>
    public void Close() {

        for(int _i = 0; _i < garbage.Count;) {
            DestroyImmediate(garbage[_i]); 
            _i++; 
        }

        garbage.Clear(); 
    }
}
