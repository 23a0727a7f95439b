/*
 * Drives one merchant chest button between a waiting state with a countdown and a buyable state
 * that shows either a price or a free offer. Initialize picks the starting state from the
 * remaining open time and subscribes the click handler, which OnCloseWindow removes. While the
 * button waits, SetTimer runs every second and switches to the buy state once the time runs out or
 * a hard-currency skip is paid. Clicks open the shared merchant preview window and pass
 * ChestBoughtCallback, so a purchase consumes the free offer.
 */
using UnityEngine;
using System;

public partial class MerchantChestButton : MonoBehaviour
{
	private static string MERCHANT_CHEST_WAIT_ERROR_KEY = "MERCHANT_CHEST_WAIT_ERROR";

    public void Initialize()
    {
		double secondsToWait;
        // Hard-coin chests have no wait and are buyable at once; other kinds ask the game data for
        // the seconds left, given the chest key, the server time and the chest's hours to open.
        switch (chestRewardGenerator.kindOfChest)
        {
            case MerchantRewardGenerator.KindOfChest.HARDCOINS:
                {
                    SetBuyState();
                    break;
                }
            default:
                {
                    secondsToWait = GameFSM.gameData.TimeToOpenChest(chestRewardGenerator.chestNameKey, TimeManager.Instance.GetServerTime(), chestRewardGenerator.hoursToOpen);
                    if (secondsToWait > 0)
                        SetWaitingState(secondsToWait);
                    else
                        SetBuyState();
                    break;
                }
        }
        
        chestButton.OnClickEvent += OnClikButtonHandler;
    }

    //LLAMADA DESDE EL EVENTO
	public void OnClikButtonHandler(GameObject _target)
    {
        // Clicks are ignored entirely while shop transactions are pending.
        if (ShopManager.Instance.PendingTransactions)
            return;

        if(waitingToBuyAgain)
        {
            ErrorMessageManager.Instance.ShowError(RebornLocalization.Get(MERCHANT_CHEST_WAIT_ERROR_KEY), true);
        }        
        else if(alwaysShowMerchantPreviewWindow)
        {
			// The preview window opens only if it is not already open. It always opens when
			// alwaysShowMerchantPreviewWindow is set, otherwise only when every cost resource is
			// convertible, and in any other case the click does nothing.
			bool offerAvailable = IsOfferAvailable();
			if (!CityHud.Instance.merchantPreviewWindow.IsOpened)
				CityHud.Instance.merchantPreviewWindow.Open (chestRewardGenerator, offerAvailable, ChestBoughtCallback);
        }
        else if (chestRewardGenerator.AllCostAreConvertibles())
        {
            bool offerAvailable = IsOfferAvailable();
			if (!CityHud.Instance.merchantPreviewWindow.IsOpened)
				CityHud.Instance.merchantPreviewWindow.Open(chestRewardGenerator, offerAvailable, ChestBoughtCallback);
        }
    }

	private void ChestBoughtCallback()
	{
		// Only a purchase made while the offer is still available consumes it.
		if (IsOfferAvailable())
			GameFSM.gameData.ConsumeOffer (consumbleOfferId);
	}

    public void OnCloseWindow()
    {        
        chestButton.OnClickEvent -= OnClikButtonHandler;
    }

    public void SetBuyState()
    {
        bool offerAvailable;
		offerAvailable = IsOfferAvailable();

		waitingToBuyAgain = false;
        GameFSM.gameData.DeleteOpenChest(chestRewardGenerator.chestNameKey);
		timer.SetActive(false);

		// With a free offer the price is hidden and the offer label is shown instead. Otherwise
		// the price shows the first entry of the chest cost with its resource icon. offerLabel is
		// optional, hence the null checks.
		if (offerAvailable)
		{
            price.gameObject.SetActive(false);
			if (offerLabel != null) offerLabel.gameObject.SetActive(true);
		}
		else
		{
            price.gameObject.SetActive(true);
            GFFResourcesCollection[] cost = chestRewardGenerator.GetChestCost();
            price.SetWithQuantityCheck(cost[0], GFFResourcesManager.Instance.GetResourceIcon(cost[0].type).sprite);
			if (offerLabel != null) offerLabel.gameObject.SetActive(false);
		}
    }

    public void SetWaitingState(double _secondsToWait)
    {
        price.gameObject.SetActive(false);
		if (offerLabel != null) offerLabel.gameObject.SetActive(false);

        waitingToBuyAgain = true;
        timer.SetActive(true);
        // SetTimer runs immediately and then once per second until it cancels itself.
        InvokeRepeating("SetTimer", 0f, 1f);
        buyHardButton.Initialize((float)_secondsToWait, string.Empty, "Merchant Chest Skip", SkipTimerCallback);
    }

    public void SetTimer()
    {
        // The remaining time is recomputed from server time on each tick rather than counted down,
        // so the display follows the server clock; once it reaches 0 the repeat stops and the
        // button becomes buyable.
        double secondsToWait = GameFSM.gameData.TimeToOpenChest(chestRewardGenerator.GetChestNameKey(), TimeManager.Instance.GetServerTime(), chestRewardGenerator.hoursToOpen);
        if (secondsToWait > 0)
            UpdateTimer(secondsToWait);
        else
        {
            CancelInvoke("SetTimer");
            SetBuyState();
        }
    }

    public void UpdateTimer(double _time)
    {
        timerTxt.text = Reborn.TaskManaging.Task<TaskTypes>.GetSpecialFormatedTime((float)_time);
    }

    bool IsOfferAvailable()
    {
        // The free offer needs the global launch promotion flag, a non-empty offer id and an offer
        // not yet consumed.
        var isOfferAvailable =
			(GameFSM.Instance.GameVars.freeChestForGlobalLaunchPromotion &&
			!String.IsNullOrEmpty(consumbleOfferId) && 
			!GameFSM.gameData.IsConsumableOfferConsumed(consumbleOfferId));

		return isOfferAvailable;
    }

    void SkipTimerCallback(bool _paid)
    {
        // Only a paid skip ends the wait; an unpaid one leaves the waiting state as it is.
        if (_paid)
        {
            SetBuyState();
        }
    }
}
