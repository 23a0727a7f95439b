/*
 * Shared behaviour for offer window layouts. Open stores the offer, uses its first content block,
 * binds the buy button to the matching store item and starts a timer that closes the window once
 * the offer expires. A buy click records the offer with the store. A successful purchase builds a
 * paid gift reward, marks the offer consumed, closes windows and sends the reward on according to
 * the current game state. Subclasses use the statue and booster helpers to choose highlighted
 * items, which are tracked in itemsShown until Close clears it.
 */
using static ChestReward;
using Reborn.TaskManaging;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

using System;
using System.Collections.Generic;
using System.Linq;

public partial class GameOfferWindowLayoutBase : MonoBehaviour
{
    public event GameOfferWindow.OnClose OnCloseWindow;

    /// <summary>
    /// Button handlers are attached here and removed in OnDisable, so they are live only while the
    /// object is active; closeButton is optional, buyButton is not.
    /// </summary>
    protected virtual void OnEnable()
    {
        buyButton.buyButton.OnClickEvent += OnClickBuyButton;

        if (closeButton != null)
        {
            closeButton.OnClickEvent += OnCliCkCloseButton;
        }

        buyButton.OnPurchaseSuccesfull += OnPurchaseSuccesfull;
    }

    protected virtual void OnDisable()
    {
        buyButton.buyButton.OnClickEvent -= OnClickBuyButton;

        if (closeButton != null)
        {
            closeButton.OnClickEvent -= OnCliCkCloseButton;
        }

        buyButton.OnPurchaseSuccesfull -= OnPurchaseSuccesfull;

    }

    public virtual void Open(GameOffer _offer, string _titleKey, bool _openFromStore = false)
    {
        // Activating the object first runs OnEnable when its parents are active, so the handlers
        // are attached before the buy button is set up.
        this.gameObject.SetActive(true);

        offerIdToAnalitycs = _offer.properties.id;
        currentOffer = _offer;

        offerContent = new ChestReward.ChestRewardInfo();
        offerContent = currentOffer.content.offer1;

        // Sets the content that CreateReward uses and replaces the plain id stored above with
        // "<id>_1"; for example, id "spring" becomes "spring_1".
        SetContentToCreateReward(currentOffer.content.offer1, 1);

        buyButton.shopItem = ShopManager.Instance.GetItemFromId(currentOffer.properties.inApp1Id);
        buyButton.Init();

        titleText.text = RebornLocalization.Get(_titleKey);

        titleText.ArabicFix();
        openFromStore = _openFromStore;
        // SetTimer runs at once and then every second until Close cancels it. It runs even when
        // the timer object is hidden, so an expired offer still closes.
        this.InvokeRepeating("SetTimer", 0, 1);
        if (currentOffer.properties.showDuration)
        {
            timer.SetActive(true);
        }
        else
        {
            timer.SetActive(false);
        }
    }

    public virtual void Close(bool _withAnimation = true)
    {
        this.gameObject.SetActive(false);

        // Emptying itemsShown lets the next Open choose highlighted items from scratch.
        itemsShown.Clear();
        CancelInvoke("SetTimer");

        // If the layout was not opened from the store, the whole shop window set closes; otherwise
        // only its offer window closes, and only if the instance exists.
        if (!openFromStore)
        {
            GladiatorShopWindows.Instance.Close();
        }
        else if (GladiatorShopWindows.Instance != null)
        {
            GladiatorShopWindows.Instance.CloseOfferWindow();
        }

        // Listeners are told after the windows have been closed.
        if (OnCloseWindow != null)
            OnCloseWindow();
    }

    public void SetContentToCreateReward(ChestReward.ChestRewardInfo content, int index)
    {
        contentToCreateReward = content;
        offerIdToAnalitycs = string.Format("{0}_{1}",
            currentOffer.properties.id, index.ToString());
    }

    /// <summary>
    /// Generates the reward from contentToCreateReward at the fighters' tweaked metalevel, or at
    /// level 50 when there is no game data, using the special-offer chest prefab. The result is
    /// merged into a new registry marked as a paid gift that carries the suffixed analytics id.
    /// </summary>
    public RewardsRegistry CreateReward()
    {
        RewardsRegistry newReward = new RewardsRegistry();

        int level = 0;
        if (GameFSM.gameData != null)
        {
            level = GameFSM.gameData.GetFightersTweakedMetalevel();
        }
        else
        {
            level = 50;
        }

        string chestPath = "MerchantChest/Merchant_SpecialOffer_Chest_Prefab";

        RewardsRegistry rewardFromGenerator = new RewardsRegistry();

        rewardFromGenerator = rewardGenerator.GenerateReward(contentToCreateReward, level, chestPath);

        rewardFromGenerator.isAGift = true;

        newReward.isAGift = true;
        newReward.chestPath = chestPath;
        newReward.Merge(rewardFromGenerator);
        newReward.sendAnalitycs = true;
        newReward.analitycsId = offerIdToAnalitycs;
        newReward.isPayment = true;

        return newReward;
    }

    /// <summary>
    /// Returns the index of the strongest guaranteed statue: equipped 6, gold 5, silver 4, marble
    /// 3, wood 2. Only a strictly higher value replaces the current best, so ties keep the earlier
    /// entry; for example, [Wood, Gold, Gold] gives 1.
    /// </summary>
    protected int GetBetterStatueIndexAndAddedToProcessList()
    {
        int currentStatueStrengthValue = 0;

        int biggerStatueStrengthValue = 0;

        int indexForBetterStatue = 0;

        for (int j = 0; j < offerContent.guaranteeStatues.Count; j++)
        {
            string itemOrPath = offerContent.guaranteeStatues[j].itemOrPath;

            switch (itemOrPath)
            {
                case "Statues/Fighter_Statue_Equiped":

                    currentStatueStrengthValue = 6;

                    break;

                case "Statues/Fighter_Statue_Gold":

                    currentStatueStrengthValue = 5;

                    break;

                case "Statues/Fighter_Statue_Silver":

                    currentStatueStrengthValue = 4;

                    break;

                case "Statues/Fighter_Statue_Marble":

                    currentStatueStrengthValue = 3;

                    break;

                case "Statues/Fighter_Statue_Wood":

                    currentStatueStrengthValue = 2;

                    break;
            }

            if (currentStatueStrengthValue > biggerStatueStrengthValue)
            {
                biggerStatueStrengthValue = currentStatueStrengthValue;
                indexForBetterStatue = j;
            }
        }

        // This check keeps repeated calls from adding the same entry to itemsShown twice.
        if (itemsShown.Contains(offerContent.guaranteeStatues[indexForBetterStatue]))
        {
            return indexForBetterStatue;
        }

        itemsShown.Add(offerContent.guaranteeStatues[indexForBetterStatue]);

        return indexForBetterStatue;
    }

    /// <summary>
    /// A booster is chosen when its rarity is at least the best so far and its base loot weight is
    /// strictly lower. For example, A (R2, weight 10) followed by B (R3, weight 20) keeps A. The
    /// chosen entry stays in _boosters and is only added to itemsShown, with no duplicate check.
    /// </summary>
    protected ItemOrLootTable GetBetterBoosterAndRemoveFromList(List<ItemOrLootTable> _boosters)
    {
        ItemOrLootTable lootTable = new ItemOrLootTable();
        Rarity actualItemRarity = Rarity.R1;
        Rarity rarityProcessed = Rarity.R1;
        float lootItemWeight = float.MaxValue;
        int boosterIndex = 0;

        for (int i = 0; i < _boosters.Count; i++)
        {
            ConsumableBoosterPrefab booster = GFFConsumableItemManager.Instance.GetConsumablePrefab<ConsumableBoosterPrefab>(_boosters[i].itemOrPath);

            actualItemRarity = booster.GetRarity();

            if (actualItemRarity >= rarityProcessed && booster.GetComponent<AutoDynamicLootItem>().baseLootWeight < lootItemWeight)
            {
                rarityProcessed = actualItemRarity;
                boosterIndex = i;
                lootItemWeight = booster.GetComponent<AutoDynamicLootItem>().baseLootWeight;
            }
        }

        lootTable = _boosters[boosterIndex];
        itemsShown.Add(lootTable);
        return lootTable;
    }

    private void SetTimer()
    {
        DateTime actualTime;
        TimeSpan timeDuration;

        actualTime = TimeManager.Instance.GetServerTime();

        // Remaining time is the offer's expire date minus the server time from TimeManager.
        timeDuration = currentOffer.properties.expireDate - actualTime;

        if (timeDuration.TotalSeconds > 0)
        {
            timerText.text = Task<ResourceTypes>.GetSpecialFormatedTime(((float)timeDuration.TotalSeconds));
        }
        else
        {
            // Close cancels the repeating call, so the expiry branch does not run again while the
            // window stays closed.
            Close();
        }
    }

    #region BUTTON_EVENTS
    public void OnCliCkCloseButton(GameObject _source)
    {
        Close();
    }

    public void OnClickBuyButton(GameObject _source)
    {
        // The offer id, content and consume id are handed to ShopOffersManager before the purchase
        // finishes, and the attempt is reported under the suffixed id.
        ShopOffersManager.Instance.SetBoughtOfferId(offerIdToAnalitycs);
        ShopOffersManager.Instance.SetBoughtOfferContent(currentOffer.content.offer1);
        ShopOffersManager.Instance.SetConsumeOfferId(currentOffer.properties.consumeId);
        EventTracker.Instance.TryingToBuyInApp(offerIdToAnalitycs);
    }

    public void OnPurchaseSuccesfull()
    {
        GameFSM.GameStates state;

        // The game state is read before any window is closed, and it decides where the reward
        // goes.
        state = GameFSM.Instance.ActualGameStateBasedOnCurrentScene();

        reward = CreateReward();
        if (currentOffer.isStarterPack)
        {
            GameFSM.gameData.isStarterPackConsumed = true;
        }
        else
        {
            GameFSM.gameData.AddOfferToConsumedOffer(currentOffer.properties.consumeId);
        }

        // With the NewStore setting on, all shop windows close; otherwise only this layout closes,
        // through Close.
        if (RemoteSettingsController.Instance.LiveSettings.NewStore)
        {
            ShopManager.Instance.CloseShopWindows();
        }
        else
        {
            Close();
        }

        switch (state)
        {
            case GameFSM.GameStates.City:

                // In the city, if a gladiator presentation window is on top or the minigame state
                // is active, hard coins are credited at once and the rest is stored as pending.
                // Otherwise the pending rewards window opens.
                if (GFFWindow.GetOpenedWindows() > 0 && (GFFWindow.GetCurrentOpenedWindow().GetComponent<GladiatorPresentationWindow>() != null || CityManager.Instance.Fsm.GetCurrentState() == CityManager.Instance.minigameState))
                {
                    AddHardCoinsAndStoreTheReward();
                }
                else
                {
                    GladiatorShopWindows.Instance.Close();
                    CityHud.Instance.OpenPendingRewardsWindow(reward);
                }

                break;

            case GameFSM.GameStates.WorldMap:
                GladiatorShopWindows.Instance.Close();
                MapHud.Instance.worldMapRewardsWindow.Open(reward);

                break;
            default:
                AddHardCoinsAndStoreTheReward();

                break;
        }
    }

    /// <summary>
    /// Follows OnPurchaseSuccesfull, except that in the city it also stores the reward as pending
    /// before opening the pending rewards window.
    /// </summary>
    public void OnPurchaseEditorSuccesfull(BravoShopItem _item)
    {
        GameFSM.GameStates state;

        state = GameFSM.Instance.ActualGameStateBasedOnCurrentScene();

        reward = CreateReward();

        if (currentOffer.isStarterPack)
        {
            GameFSM.gameData.isStarterPackConsumed = true;
        }
        else
        {
            GameFSM.gameData.AddOfferToConsumedOffer(currentOffer.properties.consumeId);
        }

        if (RemoteSettingsController.Instance.LiveSettings.NewStore)
        {
            ShopManager.Instance.CloseShopWindows();
        }
        else
        {
            Close();
        }

        switch (state)
        {
            case GameFSM.GameStates.City:
                if (GFFWindow.GetOpenedWindows() > 0 && (GFFWindow.GetCurrentOpenedWindow().GetComponent<GladiatorPresentationWindow>() != null || CityManager.Instance.Fsm.GetCurrentState() == CityManager.Instance.minigameState))
                {
                    AddHardCoinsAndStoreTheReward();
                    return;
                }

                GladiatorShopWindows.Instance.Close();
                GameFSM.gameData.StorePendingReward(reward);
                CityHud.Instance.OpenPendingRewardsWindow(reward);

                break;
            case GameFSM.GameStates.WorldMap:
                GladiatorShopWindows.Instance.Close();
                MapHud.Instance.worldMapRewardsWindow.Open(reward);

                break;
            default:

                AddHardCoinsAndStoreTheReward();
                break;
        }
    }
    #endregion

    /// <summary>
    /// Takes the hard coins out of the reward and adds them to resources directly, then stores what
    /// is left as pending and closes the shop windows.
    /// </summary>
    private void AddHardCoinsAndStoreTheReward()
    {
        int amount;

        amount = reward.GetNumberOfHardCoinsAndRemoveFromReward();
        GFFResourcesManager.Instance.TryAdd(ResourceTypes.HARD_COIN, amount);
        GameFSM.gameData.StorePendingReward(reward);
        GladiatorShopWindows.Instance.Close();
    }
}
