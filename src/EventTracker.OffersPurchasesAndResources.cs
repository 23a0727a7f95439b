using System;
using UnityEngine;

using UnityEngine.UI;
using DeltaDNA;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

using Facebook.Unity;

public partial class EventTracker : MonoBehaviour
{

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void LogDownloadSecurityOffer(DateTime date, bool forceSecurityOffer, bool thereIsASpecialOffer, bool thereIsAStarterPack, bool starterPackRequestError, bool specialOfferRequestError)
    {
        GameEvent e = new GameEvent("downloadSecurityOffer");

        e.AddParam("clientDate", date.ToString());
        e.AddParam("forceSecurityOffer", forceSecurityOffer);
        e.AddParam("thereIsASpecialOffer", thereIsASpecialOffer);
        e.AddParam("thereIsAStarterPack", thereIsAStarterPack);
        e.AddParam("starterPackRequestError", starterPackRequestError);
        e.AddParam("specialOfferRequestError", specialOfferRequestError);

        new DDNADesignEvent(e);
    }

    /// <summary>
    /// Log the users in the AB test
    /// </summary>
    /// <param name="groupName">Group in the AbTest</param>
    /// <param name="experimentName">which is the ExperimentName</param>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void AbTest(string groupName, string experimentName)
    {
        GameEvent e = new GameEvent("abTest");
        e.AddParam("abTestGroup", groupName);
        e.AddParam("abTestName", experimentName);

        new DDNADesignEvent(e);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void AbTestError(int errorCode, string errorType)
    {
        GameEvent e = new GameEvent("abTestError");
        e.AddParam("abTestHttpErrorCode", errorCode);
        e.AddParam("abTestErrorType", errorType);

        new DDNADesignEvent(e);
    }

    #region New Events
    /// <summary>
    /// Trigger and EVENT_ROULETTE 
    /// event has the default parameters((that are the same for every event), 
    /// and the event specific parameter) :
    /// RouletteType 
    /// </summary>
    /// <param name="rouleteType"> the type of roulette/Sale that the user is/clicked in.</param>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void RouletteEvent(string rouleteType, int tickets)
    {
        GameEvent e = new GameEvent("eventRoulette");
        e.AddParam("resourceTicketBalance", tickets);
        e.AddParam("rouletteType", rouleteType);

        FillUserInfo(ref e);

        new DDNADesignEvent(e);
            
    }

    /// <summary>
    /// Trigger and EVENT_SPIN_ROULETTE 
    /// event has the default parameters((that are the same for every event), 
    /// and the event specific parameter) :
    /// SpinNumber , RouletteType, 
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void SpinRouletteEvent(int _round, string _rewardName, int _retrys)
    {
        GameEvent e = new GameEvent("spinRoulette");
        string theme = string.Empty;
        if (LiveEventManager.Instance.currentEvent.GetCarnival() != null)
        {
            theme = LiveEventManager.Instance.GetCanivalTheme().ToString();
        }
        e.AddParam("prizeRoulette", _rewardName);
        e.AddParam("spinNumber", _round);
        e.AddParam("rescueUsed", _retrys);
        e.AddParam("rouletteType", theme);
        FillUserInfo(ref e);
        new DDNADesignEvent(e);
    }

    /// <summary>
    /// EVENT_END_ROULETTE 
    /// event has the default parameters((that are the same for every event), 
    /// and the event specific parameter) :
    /// SpinNumber , RouletteType, 
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void EndRoulette(int _round, string result, int _retrys)
    {
        GameEvent e = new GameEvent("endRoulette");
        string theme = LiveEventManager.Instance.GetCanivalTheme().ToString();

        ResourceTypes normalKey = LiveEventManager.Instance.GetResourceTypeForCarnivalResource(CarnivalResources.NormalKey);
        ResourceTypes specialKey = LiveEventManager.Instance.GetResourceTypeForCarnivalResource(CarnivalResources.SpecialKey);

        e.AddParam("spinNumber", _round);
        e.AddParam("rouletteType", theme);
        e.AddParam("rescueUsed", _retrys);
        e.AddParam("rouletteResult", result);
        e.AddParam("resourcePumpkinKeysBalance", GFFResourcesManager.Instance.GetResource(normalKey));
        e.AddParam("resourceSkullKeysBalance", GFFResourcesManager.Instance.GetResource(specialKey));
        FillUserInfo(ref e);
        new DDNADesignEvent(e);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void EventSeasonMerchant()
    {
        GameEvent e = new GameEvent("eventMerchant");
        string theme = LiveEventManager.Instance.GetCanivalTheme().ToString();
        ResourceTypes normalKey = LiveEventManager.Instance.GetResourceTypeForCarnivalResource(CarnivalResources.NormalKey);
        ResourceTypes specialKey = LiveEventManager.Instance.GetResourceTypeForCarnivalResource(CarnivalResources.SpecialKey);
        e.AddParam("rouletteType", theme);
        e.AddParam("resourcePumpkinKeysBalance", GFFResourcesManager.Instance.GetResource(normalKey));
        e.AddParam("resourceSkullKeysBalance", GFFResourcesManager.Instance.GetResource(specialKey));
        FillUserInfo(ref e);
        new DDNADesignEvent(e);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void EventSeasonChest(string chestType)
    {
        GameEvent e = new GameEvent("eventMerchant");
        ResourceTypes normalKey = LiveEventManager.Instance.GetResourceTypeForCarnivalResource(CarnivalResources.NormalKey);
        ResourceTypes specialKey = LiveEventManager.Instance.GetResourceTypeForCarnivalResource(CarnivalResources.SpecialKey);
        e.AddParam("rouletteType", chestType);
        e.AddParam("resourcePumpkinKeysBalance", GFFResourcesManager.Instance.GetResource(normalKey));
        e.AddParam("resourceSkullKeysBalance", GFFResourcesManager.Instance.GetResource(specialKey));
        FillUserInfo(ref e);
        new DDNADesignEvent(e);
    }


    /// <summary>
    /// EVENT_SKILL_REVEALED 
    /// event has the default parameters(that are the same for every event), 
    /// and the event specific parameter :UnlockType ,PremiumCost
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void EventSkillRevealed(UnlockTypes unlockType, int cost, string location, int gladiatorLevel, string firstSkill)
    {
        GameEvent e = new GameEvent("skillRevealed");
        e.AddParam("unlockType", unlockType);
        e.AddParam("resourceCostHardCoin",cost);

        e.AddParam("userIsVIP", GameFSM.gameData.GetImVIP());
        e.AddParam("userLocation", location);
        e.AddParam("gladiatorLevel", gladiatorLevel);
        e.AddParam("player1ActiveSkill1Name", firstSkill);

        FillUserInfo(ref e);
        new DDNADesignEvent(e);

    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void VIPChestOpened()
    {
        GameEvent e = new GameEvent("vipChestOpened");

        FillUserInfo(ref e);

        new DDNADesignEvent(e);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void BusinessEvent(BravoShopItem _item, bool _isValid, string _receipt, string _signature, string _transactionId, InAppValidator.ValidationResponses validationResponse)
    {
        if (!initialized)
        {
            return;
        }

        if (validationResponse == InAppValidator.ValidationResponses.DuplicatedSubscription || validationResponse == InAppValidator.ValidationResponses.DuplicatedValidPurchase)
        {
            return;
        }

        UnityEngine.Purchasing.Product shopProduct = ShopManager.Instance.GetShopInfoProductById(_item.GetProductId(ShopManager.Instance.GetStorePlatform()));
        string currencyCode = shopProduct.metadata.isoCurrencyCode;

        decimal localizedPrice = 0;
        int priceMicro = 0;
        localizedPrice = shopProduct.metadata.localizedPrice;
        priceMicro = DeltaDNA.Product.ConvertCurrency(currencyCode, localizedPrice);
        if (logToDDNA)
        {
            GameEvent e = new GameEvent("transaction");
            e.AddParam("firstAction", AnalyticsData.ConsumeFirstActionAfterTutorial());
            e.AddParam("firstPurchase", AnalyticsData.FirstPurchaseDate);
            AnalyticsData.FirstPurchaseDate = false;

            e.AddParam("transactionName", _item.inGameItemName);
            e.AddParam("transactionID", _transactionId);

            e.AddParam("classOfferUnlock", ShopOffersManager.Instance.GetBoughtOfferId());
            e.AddParam("validationResponse", validationResponse.ToString());
            string transactionServer = null;
#if UNITY_EDITOR
            transactionServer = "FAKE_INAPP";
#elif UNITY_ANDROID
            transactionServer = "GOOGLE";
#elif UNITY_IOS
            transactionServer = "APPLE";
#endif
            e.AddParam("transactionServer", transactionServer);

            // if is a subscription receipt no transactionreceipt and subscription receipt
            if (_item.isSubcription)
            {
                e.AddParam("transactionReceipt", string.Empty);
                e.AddParam("subscriptionReceipt", _receipt);
            }
            else
            {
                e.AddParam("transactionReceipt", _receipt);
            }

            if (!string.IsNullOrEmpty(_signature))
            {
                e.AddParam("transactionReceiptSignature", _signature);
            }

            e.AddParam("transactionType", "PURCHASE");

            if (_item.isOffer)
            {
                //check if it is a offer
                string groupId = ShopOffersManager.Instance.GetBoughtOfferId();
                if (string.IsNullOrEmpty(groupId))
                {
                    groupId = "NONE";
                }
                e.AddParam("classOfferUnlock", groupId);

                if (string.IsNullOrEmpty(ShopOffersManager.Instance.GetConsumeOfferId()))
                {
                    e.AddParam("convertionCampaingId", "EMPTY");
                }
                else
                {
                    e.AddParam("convertionCampaingId", ShopOffersManager.Instance.GetConsumeOfferId());
                }

                ChestReward.ChestRewardInfo offerRewards = ShopOffersManager.Instance.GetBoughtOfferContent();
                FillOfferProductsReceived(ref e, offerRewards);
            }
            else
            {
                if (_item.isSubcription)
                {
                    DeltaDNA.Product pr = new DeltaDNA.Product();
                    pr.AddItem("VIP_PLAYER", "SUSCRIPTION", 1);
                    e.AddParam("productsReceived", pr);
                }
                else
                {
                    DeltaDNA.Product productsReceiveds = new DeltaDNA.Product();
                    int resources = ShopManager.Instance.GetQuantityByID(_item.inGameItemName);
                    productsReceiveds.AddVirtualCurrency(ResourceTypes.HARD_COIN.ToString(), "PREMIUM", resources);
                    e.AddParam("productsReceived", productsReceiveds);
                }
            }



            e.AddParam("tabName", _item.GetTabName());

            // Add products spent (real currency)
            DeltaDNA.Product productsSpent = new DeltaDNA.Product();
            productsSpent.SetRealCurrency(currencyCode, priceMicro);
            e.AddParam("productsSpent", productsSpent);

            FillUserInfo(ref e);

            new DDNADesignEvent(e);

        }
        if (FB.IsInitialized && logToFacebook)
        {
            FB.LogPurchase((float)localizedPrice, currencyCode, new Dictionary<string, object>() { { AppEventParameterName.ContentID, _item.inGameItemName } });
        }

        AnalyticsData.recentPurchase = true;
        AnalyticsData.LatestBoughtProductId = _item.inGameItemName;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void purchaseVerification(string _verification, string transactionId)
    {
        GameEvent e = new GameEvent("purchaseVerification");
        e.AddParam("verificationState", _verification);
        e.AddParam("transactionID", transactionId);
        FillUserInfo(ref e);

        new DDNADesignEvent(e);
    }

    /***************************************************************************************
	 * ****************** RESOURCES RELATED ANALYTICS ***************************
	 **************************************************************************************
	 */

    /// <summary>
    /// 1 of 4 resource methods. 
    /// When some resource amount is modified because of an event of the type ResourcesEventsTypes this method should be called.
    /// </summary>
    /// <param name="_resource">Which resource type modified. see: ResourceTypes</param>
    /// <param name="_amount">The resource amount that was given or removed (no negative values should be sent here).</param>
    /// <param name="_type">Used to correlate the resource exchange with a ResourcesEventsTypes style event.</param>
    /// <param name="_itemId">In deltadna is the Transaction name</param>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void AddResource(ResourceTypes _resource, int _amount, ResourcesEventsTypes _type, string _itemId)
    {
        DefaultResourceEvent(_resource, _amount, _type, _itemId, true);
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void AddResources(GFFResourcesCollection[] _resources, ResourcesEventsTypes _type, string _itemId)
    {
        foreach (GFFResourcesCollection resource in _resources)
        {
            AddResource(resource.type, resource.quantity, _type, _itemId);
        }
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void AddOrbs(OrbCollection _orbs, ResourcesEventsTypes _type, string _itemId)
    {
        OrbsResourceEvent(_orbs, _type, _itemId, true);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void RemoveResource(ResourceTypes _resource, int _amount, ResourcesEventsTypes _type, string _itemId)
    {
        DefaultResourceEvent(_resource, _amount, _type, _itemId, false);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void RemoveOrbs(OrbCollection _orbs, ResourcesEventsTypes _type, string _itemId)
    {
        OrbsResourceEvent(_orbs, _type, _itemId, false);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void RemoveResources(GFFResourcesCollection[] _resources, ResourcesEventsTypes _type, string _itemId)
    {
        foreach (GFFResourcesCollection resource in _resources)
        {
            RemoveResource(resource.type, resource.quantity, _type, _itemId);
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void RemoveResources(OrbCollection[] _resources, ResourcesEventsTypes _type, string _itemId)
    {
        foreach (OrbCollection resource in _resources)
        {
            RemoveOrbs(resource, _type, _itemId);

        }
    }


    /// <summary>
    /// Give the reward to the Tracker taking in count the From and the Name of the item fromt which the Player reciesed:
    /// New Values: Normal, Special, Fragment, Money, Ticket, Honor Coin, VIP, Seal, HardCoin, Orb, Orb and stone, top tier gladiator.
    /// </summary>
    /// <param name="_reward">the Reward structure.</param>
    /// <param name="_context">this is the name of the item</param>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void RegisterResourceFromReward(RewardCollection _reward, string _context)
    {
        if (_reward == null)
            return;

        string sceneName = SceneManager.GetActiveScene().name;
        ResourcesEventsTypes type = ResourcesEventsTypes.Build;
        string transactionName = _context;
     
        if (sceneName == "City")
        {
            type = ResourcesEventsTypes.City;
        }
        else if (sceneName == "Combat" || sceneName.Contains("Battle_"))
        {
            type = ResourcesEventsTypes.Combat;
        }
        else if(sceneName == "WorldMap")
        {
            type = ResourcesEventsTypes.WorldMap;
        }

        ResourceReward resource = _reward.rewardType as ResourceReward;
        if (resource != null)
        {
            ResourceTypes resourceType = resource.resourceType;
            int resourceQuantity = _reward.quantity;
            AddResource(resourceType, resourceQuantity, type, transactionName);
        }
        OrbReward orb = _reward.rewardType as OrbReward;
        if (orb != null)
        {
            int orbQuantity = _reward.quantity;
            OrbCollection orbs = new OrbCollection(orb.orbColor, orb.orbSize, orbQuantity);
            AddOrbs(orbs, type, transactionName);
        }

    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void DefaultResourceEvent(ResourceTypes _resource, int _amount, ResourcesEventsTypes _type, string _itemId, bool _source)
    {
        if (!initialized)
        {
            return;
        }
        if (_amount == 0)
        {
            return;
        }
        if (logToDDNA)
        {
            string eventType = _source ? "ADD" : "REMOVE";
            GameEvent gameEvent = new GameEvent("transaction");
            if (_source)
            {
                Product productsReceived = new Product();
                productsReceived.AddVirtualCurrency(_resource.ToString(), GetDDNACurrencyType(_resource), _amount);
                gameEvent.AddParam("productsReceived", productsReceived);
                gameEvent.AddParam("productsSpent", new Product());
            }
            else
            {
                Product productsSpent = new Product();
                productsSpent.AddVirtualCurrency(_resource.ToString(), GetDDNACurrencyType(_resource), _amount);
                gameEvent.AddParam("productsSpent", productsSpent);
                gameEvent.AddParam("productsReceived", new Product());
            }

            FillUserInfo(ref gameEvent);
            gameEvent.AddParam("transactionName", _itemId);
            gameEvent.AddParam("transactionID", _type);
            gameEvent.AddParam("transactionType", eventType);
            new DDNADesignEvent(gameEvent);
        }
        if (FB.IsInitialized && logToFacebook)
        {

            if (_resource == ResourceTypes.HARD_COIN && !_source)
            {
                //"fb_mobile_spent_credits"
                FB.LogAppEvent(AppEventName.SpentCredits, _amount, new Dictionary<string, object> { { AppEventParameterName.ContentID, _itemId } });
            }
        }
    }
#endregion
    

}
