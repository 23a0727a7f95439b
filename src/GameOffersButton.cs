/*
 * Drives a city button that opens either the special offer or the starter pack, chosen by
 * typeOfOffer. Start subscribes to offer configuration and purchase success, and both events rerun
 * Initialize. Initialize picks the current offer and hides the object if there is no offer, or if
 * it was consumed and multiple purchases are off. Otherwise it shows the button, hides
 * tutorial-sensitive children during a tutorial and starts a countdown that runs once per second.
 * Clicking raises OnOpenStore and opens the shop on the current offer.
 */
using System;
using UnityEngine;
using Reborn.TaskManaging;
using UnityEngine.UI;

public partial class RewardButton : MonoBehaviour
{
    public event OpenStore OnOpenStore;

    public void Start()
    {
        ShopOffersManager.Instance.OnOfferConfigure += OnShopOfferConfigue;
        ShopManager.Instance.OnGHPurchaseSuccesfull += OnBuyItemSuccess;
    }

    public void Initialize()
    {
        if (typeOfOffer == OfferType.SPECIAL_OFFER)
        {
            if (ShopOffersManager.ThereIsASpecialOffer())
            {
                currentOffer = ShopOffersManager.Instance.GetSpecialOffer();

                // check if the special offer cyecle has been closed or not
                bool closedSet = GameFSM.gameData.specialOffersCampaingsIdConsumed.Contains(currentOffer.properties.consumeId);

                // If it's a campaing with multiple purchases or not closed and without multiple purchasees, show the window
                if (currentOffer.properties.allowMultiplePurchases || !closedSet)
                {
                    EnableButton();
                }
                else
                {
                    DisableButton();
                    return;
                }
            }
            else
            {
                DisableButton();
                return;
            }
        }
        else
        {
            if (ShopOffersManager.ThereIsAStarterPack())
            {
                currentOffer = ShopOffersManager.Instance.GetStarterPack();
                // The starter pack is tracked by a single saved flag rather than an id set; it is
                // hidden only when that flag is set and multiple purchases are not allowed.
                if (!currentOffer.properties.allowMultiplePurchases && GameFSM.gameData.isStarterPackConsumed)
                {
                    DisableButton();
                    return;
                }
                else
                {
                    EnableButton();
                }
            }
            else
            {
                DisableButton();
                return;
            }
        }

        if (GameFSM.Instance.IsTutorialActive())
        {
            ToggleButton(false);
        }
        else
        {
            ToggleButton(true);
        }

        // SetTimer reads currentOffer, so it is started only after the early returns above have
        // confirmed an offer is assigned.
        InvokeRepeating("SetTimer", 0.0f, 1.0f);

        // This only toggles the timer label; SetTimer keeps running and can still hide the button
        // on expiry.
        if (currentOffer.properties.showDuration)
            timer.gameObject.SetActive(true);
        else
            timer.gameObject.SetActive(false);
    }

    public void OnEnable()
    {
        // The click handler is bound only while the object is enabled, so DisableButton also
        // detaches it.
        button.OnClickEvent += OnClickButton;
    }

    public void OnDisable()
    {
        button.OnClickEvent -= OnClickButton;
    }

    public void OnDestroy()
    {
        // Each unsubscribe checks its manager for null first, since the manager may be gone at
        // teardown.
        if (ShopOffersManager.Instance != null)
            ShopOffersManager.Instance.OnOfferConfigure -= OnShopOfferConfigue;
        if (ShopManager.Instance != null)
            ShopManager.Instance.OnGHPurchaseSuccesfull -= OnBuyItemSuccess;
    }

    private void EnableButton()
    {
        gameObject.SetActive(true);
    }

    public void DisableButton()
    {
        gameObject.SetActive(false);
    }

    public void SetTimer()
    {
        TimeSpan difference = currentOffer.properties.expireDate - TimeManager.Instance.GetServerTime();

        // Zero seconds left still counts as active. With an expiry 90 seconds ahead, 90 is passed
        // to the formatter; one second past expiry, the button is hidden and the repeating call is
        // cancelled.
        if (difference.TotalSeconds >= 0)
        {
            timer.text = Task<ResourceTypes>.GetFormatedDate((float)difference.TotalSeconds);
        }
        else
        {
            gameObject.SetActive(false);
            CancelInvoke("SetTimer");
        }
    }

    public void ToggleButton(bool _toggle)
    {
        for (int i = 0; i < gameObjetsToDeactivateDurinTutorials.Count; i++)
        {
            gameObjetsToDeactivateDurinTutorials[i].SetActive(_toggle);
        }
    }

    private void OnClickButton(GameObject _source)
    {
        if (OnOpenStore != null)
            OnOpenStore();

        // show window
        if (typeOfOffer == OfferType.SPECIAL_OFFER)
        {
            // Both branches open the shop in OFFER mode from "CityButton"; only the last string
            // argument differs.
            ShopManager.Instance.OpenShopWindows(ShopOpenModes.OFFER, "CityButton", currentOffer, "SPECIAL_OFFER");
        }
        else
        {
            ShopManager.Instance.OpenShopWindows(ShopOpenModes.OFFER, "CityButton", currentOffer, "STARTER_PACK_TITLE");
        }
    }

    private void OnShopOfferConfigue()
    {
        Initialize();
    }

    private void OnBuyItemSuccess(BravoShopItem _item, bool _isValid, string _receipt, string _signature, string _transactionId, InAppValidator.ValidationResponses validationResponse)
    {
        Initialize();
    }
}
