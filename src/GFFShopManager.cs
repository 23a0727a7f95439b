/*
 * Turns verified store purchases into in-game rewards, with the delivery route chosen by the
 * current game state. Hard coin packs are credited at once, or wrapped into a gift chest reward
 * shown in a city or world map rewards window. New offers and subscriptions follow their own
 * paths. Most paths end in SaveAndRegisterPurchase, which records the item in game data and then
 * triggers a save with upload.
 */
using UnityEngine;
using System;

/// <summary>
/// New version of the shop manager
/// </summary>
public partial class GFFShopManager : ShopManager
{
    /// <summary>
	/// Do the rewarding processes for the specified _item and _verificationMsg.
	/// </summary>
	/// <param name="_item">Item.</param>
	/// <param name="_verificationMsg">Verification message.</param>
	public override void DoInGamePurchaseActions(BravoShopItem _item, string _verificationMsg)
    {
        // The state is read once, before any window is closed, and it picks the switch branch
        // below.
        GameFSM.GameStates currentState = GameFSM.Instance.ActualGameStateBasedOnCurrentScene();
        // The resource event is logged for every state, even where the coins are only delivered
        // later through a rewards window.
        EventTracker.Instance.AddResource(ResourceTypes.HARD_COIN, GetQuantityByID(_item.inGameItemName), EventTracker.ResourcesEventsTypes.Purchase, _item.inGameItemName);
        ShopManager.Instance.CloseShopWindows();
        switch (currentState)
        {
            case GameFSM.GameStates.City:
                // During the city minigame the coins are credited directly, with no reward window
                // on top of it.
                if (CityManager.Instance.Fsm.GetCurrentState() != CityManager.Instance.minigameState)
                {
                    // While the gladiator presentation window is open, the coins are also credited
                    // directly rather than opening the pending gifts window.
                    if (CityHud.Instance.gladiatorPresentationWindow.IsOpened)
                    {
                        EventTracker.Instance.InAppReceived(_item.inGameItemName);
                        GFFResourcesManager.Instance.TryAdd(ResourceTypes.HARD_COIN, GetQuantityByID(_item.inGameItemName),
                            null, true, true, true);
                    }
                    else
                    {
                        // This builds an offer that holds only hard coins, so SaveInGamePurchase
                        // can turn it into a gift chest reward that carries the item name for
                        // analytics.
                        var offerTemp = new ShopOffer();
                        offerTemp.m_chestReward.hardCoinsContent = GetQuantityByID(_item.inGameItemName);
                        SaveInGamePurchase(offerTemp, GameFSM.GameStates.City, _item, true);
                    }
                }
                else
                {
                    EventTracker.Instance.InAppReceived(_item.inGameItemName);
                    GFFResourcesManager.Instance.TryAdd(ResourceTypes.HARD_COIN, GetQuantityByID(_item.inGameItemName),
                        null, true, true, true);
                }
                break;
            case GameFSM.GameStates.WorldMap:
                var offer = new ShopOffer();
                offer.m_chestReward.hardCoinsContent = GetQuantityByID(_item.inGameItemName);
                SaveInGamePurchase(offer, GameFSM.GameStates.WorldMap, _item, true);
                break;
            case GameFSM.GameStates.Combat:
                EventTracker.Instance.InAppReceived(_item.inGameItemName);
                // The fourth argument is false here, unlike the city branches. The combat HUD is
                // then refreshed by hand if one exists in the scene.
                GFFResourcesManager.Instance.TryAdd(ResourceTypes.HARD_COIN, GetQuantityByID(_item.inGameItemName), null, false, true, true);
                NewCombatHud nch = UnityEngine.Object.FindObjectOfType<NewCombatHud>();
                if (nch != null)
                {
                    nch.UpdateHardCoins();
                }
                break;
            default:
                EventTracker.Instance.InAppReceived(_item.inGameItemName);
                GFFResourcesManager.Instance.TryAdd(ResourceTypes.HARD_COIN, GetQuantityByID(_item.inGameItemName), null, false, true, true);
                break;
        }
        // This runs after every branch, including the ones where coins are only queued in a
        // rewards window.
        SaveAndRegisterPurchase(_item, _verificationMsg);
    }

    /// <summary>
    /// Do the rewarding processes for the specified _item and _verificationMsg.
    /// </summary>
    /// <param name="_item">Item.</param>
    /// <param name="_verificationMsg">Verification message.</param>
    public override void DoSpecialOfferPurchaseActions(BravoShopItem _item, string _verificationMsg)
    {
        // No reward is granted here; the purchase is only registered and saved.
        SaveAndRegisterPurchase(_item, _verificationMsg);
    }

    /// <summary>
    /// Execute the actions needed to reward for the coin packs purchase.
    /// </summary>
    public override void DoNewOffersPurchaseActions(BravoShopItem _item, string _verificationMsg)
    {
        RewardsRegistry reward = newOffersSO.GetReward(_item);
        bool isHardCoinsOnly = newOffersSO.isHardCoinsOnly(_item);
        GameFSM.GameStates state = GameFSM.Instance.ActualGameStateBasedOnCurrentScene();
        switch (state)
        {
            case GameFSM.GameStates.City:
                // The window count is checked first, so GetCurrentOpenedWindow is only called when
                // a window is open. The minigame state is only considered when at least one window
                // is open.
                if (GFFWindow.GetOpenedWindows() > 0 && (GFFWindow.GetCurrentOpenedWindow().GetComponent<GladiatorPresentationWindow>() != null ||
                    CityManager.Instance.Fsm.GetCurrentState() == CityManager.Instance.minigameState))
                {
                    AddHardCoinsAndStoreTheReward(reward, isHardCoinsOnly);
                    // This returns early and so exits before the register-and-save step at the end
                    // of the method.
                    return;
                }
                else
                {
                    GladiatorOffersShopWindows.Instance.Close(null);
                    // The whole reward, coins included, goes to the pending rewards window instead
                    // of being credited here.
                    CityHud.Instance.OpenPendingRewardsWindow(reward);
                }
                break;
            case GameFSM.GameStates.WorldMap:
                GladiatorOffersShopWindows.Instance.Close(null);
                MapHud.Instance.worldMapRewardsWindow.Open(reward);
                break;
            default:
                AddHardCoinsAndStoreTheReward(reward, isHardCoinsOnly);
                break;
        }
        SaveAndRegisterPurchase(_item, _verificationMsg);
    }

    /// <summary>
    /// The purchase is registered only when UpdateSubscriptionExpirationDate returns true. The shop
    /// windows are closed either way.
    /// </summary>
    public override void DoSuscriptionPurchaseActions(BravoShopItem _item, string _verificationMsg, DateTime _expirationDate, bool isRestored)
    {
        bool canRegisterPurchase = false;

        if (isRestored) 
        {
            canRegisterPurchase = GameFSM.gameData.UpdateSubscriptionExpirationDate(_expirationDate);
        }
        else
        {
            canRegisterPurchase = GameFSM.gameData.UpdateSubscriptionExpirationDate(_expirationDate);
        }

        if (canRegisterPurchase)
        {
            SaveAndRegisterPurchase(_item, _verificationMsg); 
        }
        CloseShopWindows();
    }

    /// <summary>
    /// Saves the and register purchase.
    /// </summary>
    /// <param name="_item">Item.</param>
    /// <param name="_verificationMsg">Verification message.</param>
    protected void SaveAndRegisterPurchase(BravoShopItem _item, string _verificationMsg)
    { 
        // Both steps are skipped when _item converts to false. The register step runs before the
        // save, so the saved game data includes this purchase.
        if (_item) 
        { 
            GameFSM.gameData.RegisterPurchase(_item.inGameItemName); 
            SaveGameManager.Instance.SaveGameSoftWithUpload("purchase_complete"); 
        }
    }

    /// <summary>
    /// Gets the default quantity by identifier.
    /// </summary>
    /// <returns>The quantity by identifier.</returns>
    /// <param name="id">Identifier.</param>
    public override int GetQuantityByID(string id)
    {
        int val = 0;

        switch (id)
        {
            case "hardCoinPack0":
                val = 500;
                break;
            case "hardCoinPack1":
                val = 1200;
                break;
            case "hardCoinPack2":
                val = 2500;
                break;
            case "hardCoinPack3":
                val = 6500;
                break;
            case "hardCoinPack4":
                val = 14000;
                break;
            case "vipSubscription":
                val = 0;
                break;
        }

        return val;
    }

    /// <summary>
    /// Saves the in game purchase.
    /// </summary>
    /// <param name="_offer">Offer.</param>
    /// <param name="_state">State.</param>
    /// <param name="_item">Item.</param>
    /// <param name="_sendAnalitycs">Send analitycs.</param>
    public void SaveInGamePurchase(ShopOffer _offer, GameFSM.GameStates _state, BravoShopItem _item = null, bool _sendAnalitycs = false)
    {
        // A null offer does nothing. When _sendAnalitycs is true, _item must be non-null because
        // its name is read.
        if (_offer != null)
        {
            // CreateReward stores the reward in pending rewards for every state, including the
            // final branch that credits coins directly.
            var reward = CreateReward(_offer.m_chestReward, "Gift_Chest");
            if (_sendAnalitycs)
            {
                reward.sendAnalitycs = true;
                reward.analitycsId = _item.inGameItemName;
            }
            if (_state == GameFSM.GameStates.City)
            {
                // The city shows the pending gifts window, the world map shows its own rewards
                // window, and any other state credits the chest's hard coins directly.
                CityHud.Instance.OpenPendingGiftsRewardsWindow(reward);
            }
            else if (_state == GameFSM.GameStates.WorldMap)
            {
                MapHud.Instance.worldMapRewardsWindow.Open(reward);
            }
            else
            {
                GFFResourcesManager.Instance.TryAdd(ResourceTypes.HARD_COIN, _offer.m_chestReward.hardCoinsContent, null, false, true, true);
                if (_sendAnalitycs)
                {
                    EventTracker.Instance.InAppReceived(_item.inGameItemName);
                }
            }
        }
    }

    /// <summary>
    /// Creates a reward from chest reward and save it in pending rewards.
    /// </summary>
    /// <param name="_chestReward">chest reward object.</param>
    /// <param name="_chestModelPath">path for the chest model folter.</param>
    /// <returns>RewardRegistry from chestReward parameter.</returns>
    public RewardsRegistry CreateReward(ChestReward.ChestRewardInfo _chestReward, string _chestModelPath)
    {
        RewardsRegistry rewardReg = new RewardsRegistry();

        int metalevel = GameFSM.gameData.GetFightersTweakedMetalevel();

        rewardReg = rewardGenerator.GenerateReward(_chestReward, metalevel, _chestModelPath, false, true);
        rewardReg.isAGift = true;
        rewardReg.isPayment = true;
        rewardReg.msg = RebornLocalization.Get("PURCHASE_THANKS_MESSAGE");
        rewardReg.StoreInPendingRewards();

        return rewardReg;
    }

    /// <summary>
    /// Used for new offers when a rewards window cannot be shown. The coins are credited
    /// immediately and the rest of the reward is kept for later.
    /// </summary>
    private void AddHardCoinsAndStoreTheReward(RewardsRegistry reward, bool isHardCoinsOnly)
    {
        //Path for release remove hardcoins and store the reward
        int hardCoinsContent = reward.GetNumberOfHardCoinsAndRemoveFromReward();
        // GetNumberOfHardCoinsAndRemoveFromReward strips the coins out of the reward first, so the
        // stored remainder cannot credit them a second time.
        GFFResourcesManager.Instance.TryAdd(ResourceTypes.HARD_COIN, hardCoinsContent, null, true, true, true);
        // A coins-only offer has nothing left after the coins are taken, so nothing is stored as a
        // pending reward.
        if (!isHardCoinsOnly)
        {
            GameFSM.gameData.StorePendingReward(reward);
        }
        GladiatorOffersShopWindows.Instance.Close(null);
    }
}
