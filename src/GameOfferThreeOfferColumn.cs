/*
 * Fills one column of a three-offer shop window and carries out its purchase. Initialize stores
 * the offer, builds the reward registry up front, binds the shop button, then fills the featured,
 * highlighted and randomized views in that order. While the object is enabled the click handler
 * records the offer with ShopOffersManager before buying. The success handler marks the offer
 * consumed and delivers the prebuilt reward according to the current game state.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public partial class GameOfferThreeOfferColumn:MonoBehaviour {
    public GameOfferWindowContentRandomized randomContent; 
    public GameOfferWindowHighlightedItems highlightedItems; 
    public GameOfferWindowContentFeatured featuredItem; 
    public GladiatorHeroesShopItemButton buyButton; 
    public bool isStarterPack; 

    /// <summary>
    /// Shared by the highlighted and randomized views: highlightedItems receives it by ref before
    /// randomContent reads it, and randomContent leaves out every entry it contains.
    /// </summary>
    private List<ChestReward.ItemOrLootTable> alredyShow = new List<ChestReward.ItemOrLootTable>(); 

    public void Initialize(ChestReward.ChestRewardInfo _offer, string _inAppId, string _offerId, string _offerConsumeId, bool _isStarterPack) {
        offer = _offer; 
        offerId = _offerId; 
        offerConsumeId = _offerConsumeId; 
        isStarterPack = _isStarterPack; 

        // The reward is built once here, before any purchase handler can run, and this same
        // registry object is later handed to a rewards window or stored as pending.
        reward = CreateReward(); 

        buyButton.shopItem = ShopManager.Instance.GetItemFromId(_inAppId); 
        buyButton.Init(); 

        // Requires the offer to have at least one highlighted item, since index 0 throws on an
        // empty list.
        featuredItem.Initialize(_offer.highlightedItem[0]); 
        highlightedItems.Initialize(_offer, ref alredyShow); 
        randomContent.Initialize(_offer, alredyShow); 
    }

    public void OnEnable() {
        buyButton.buyButton.OnClickEvent += OnClickBuyButton; 
        buyButton.OnPurchaseSuccesfull += OnPurchaseSuccesfull; 
    }

    public void OnDisable() {
        buyButton.buyButton.OnClickEvent -= OnClickBuyButton; 
        buyButton.OnPurchaseSuccesfull -= OnPurchaseSuccesfull; 
    }

    public void Close() {
        highlightedItems.Close(); 
        randomContent.Close(); 
    }

    public RewardsRegistry CreateReward() {
        RewardsRegistry _reward = new RewardsRegistry(); 
        // Without a running GameFSM the generator gets a fixed level of 50 instead of the
        // fighters' tweaked meta level.
        int _level = 0; 
        if(GameFSM.Instance != null) {
            _level = GameFSM.gameData.GetFightersTweakedMetalevel(); 
        } else {
            _level = 50; 
        }

        string _reasonForRewardGeneration = "MerchantChest/Merchant_SpecialOffer_Chest_Prefab"; 

        RewardsRegistry _newReward = new RewardsRegistry(); 
        // The generated reward is merged into a fresh registry that carries the chest path, then
        // flagged as a paid gift with analytics keyed by offerId.
        _newReward = rewardGenerator.GenerateReward(offer, _level, _reasonForRewardGeneration, false, true); 
        _reward.chestPath = _reasonForRewardGeneration; 
        _reward.Merge(_newReward); 

        _reward.isAGift = true; 
        _reward.sendAnalitycs = true; 
        _reward.analitycsId = offerId; 
        _reward.isPayment = true; 

        return _reward; 
    }

    private void OnClickBuyButton(GameObject _source) {
        // Records which offer and content are being bought and which id to consume, then reports
        // the attempt to EventTracker; nothing is granted here.
        ShopOffersManager.Instance.SetBoughtOfferId(offerId); 
        ShopOffersManager.Instance.SetBoughtOfferContent(offer); 

        ShopOffersManager.Instance.SetConsumeOfferId(offerConsumeId); 
        EventTracker.Instance.TryingToBuyInApp(offerId); 
    }

    private void OnPurchaseSuccesfull() {
        GameFSM.GameStates _currentState = GameFSM.Instance.ActualGameStateBasedOnCurrentScene(); 

        // Starter packs are tracked by a single flag; every other offer is marked consumed by
        // offerConsumeId.
        if(isStarterPack) {
            GameFSM.gameData.isStarterPackConsumed = true; 
        } else {
            GameFSM.gameData.AddOfferToConsumedOffer(offerConsumeId); 
        }

        if(_currentState == GameFSM.GameStates.City) {
            GladiatorShopWindows.Instance.Close(); 
            CityHud.Instance.OpenPendingRewardsWindow(reward); 
        } else if(_currentState == GameFSM.GameStates.WorldMap) {
            GladiatorShopWindows.Instance.Close(); 
            MapHud.Instance.worldMapRewardsWindow.Open(reward); 
        } else {
            // Outside the city and world map no rewards window opens: hard coins are credited at
            // once and removed from the reward, and the remainder is stored as a pending reward.
            GFFResourcesManager.Instance.TryAdd(ResourceTypes.HARD_COIN, reward.GetNumberOfHardCoinsAndRemoveFromReward()); 

            GameFSM.gameData.StorePendingReward(reward); 
            GladiatorShopWindows.Instance.Close(); 
        }

        GladiatorShopWindows.Instance.offerWindow.threeOffersLayout.Close(true); 
    }

    private void OnPurchaseEditorSuccesfull(BravoShopItem _item) {
        GameFSM.GameStates _currentState = GameFSM.Instance.ActualGameStateBasedOnCurrentScene(); 

        //people who hate the fake transactions in editor will kill me (me being one of them!) ಠಾ‿ಠ
        if(isStarterPack) {
            GameFSM.gameData.isStarterPackConsumed = true; 
        } else {
            GameFSM.gameData.AddOfferToConsumedOffer(offerConsumeId); 
        }

        if(_currentState == GameFSM.GameStates.City) {
            GladiatorShopWindows.Instance.Close(); 
            // Unlike the store callback, this path stores the reward as pending before opening the
            // city rewards window.
            GameFSM.gameData.StorePendingReward(reward); 

            CityHud.Instance.OpenPendingRewardsWindow(reward); 
        } else if(_currentState == GameFSM.GameStates.WorldMap) {
            GladiatorShopWindows.Instance.Close(); 

            MapHud.Instance.worldMapRewardsWindow.Open(reward); 
        } else {
            int _hardCoins = reward.GetNumberOfHardCoinsAndRemoveFromReward(); 

            GFFResourcesManager.Instance.TryAdd(ResourceTypes.HARD_COIN, _hardCoins); 
            GameFSM.gameData.StorePendingReward(reward); 
            GladiatorShopWindows.Instance.Close(); 
        }

        GladiatorShopWindows.Instance.offerWindow.threeOffersLayout.Close(true); 
    }
}
