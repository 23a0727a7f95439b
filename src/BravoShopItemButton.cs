using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

/// <summary>
/// Store item button. This script is attached to each button present in the item.
/// </summary>
public partial class BravoShopItemButton : MonoBehaviour
{
    #region PUBLIC_METHODS
    /// <summary>
    /// Init the item.
    /// </summary>
    public virtual void Init()
    {
        Initialize();
    }
    #endregion

    #region PROTECTED_METHODS
    /// <summary>
    /// Raises the en able event.
    /// </summary>
    protected virtual void OnEnable()
    {
        //Register events
        if (ShopManager.Instance != null)
        {
            // A new delegate over the same method compares equal, so the unsubscribe in OnDisable
            // removes this handler.
            ShopManager.Instance.OnGHPurchaseSuccesfull += new ShopManager.PurchaseCorrect(ItemPurchase);
        }
    }
    #endregion

    #region UNITY_METHODS
    /// <summary>
    /// Raises the disable event.
    /// </summary>
    void OnDisable()
    {
        //Unregister events.
        if (ShopManager.Instance != null)
        {
            // Only runs if the manager still exists; when it is already destroyed, no unsubscribe
            // happens.
            ShopManager.Instance.OnGHPurchaseSuccesfull -= new ShopManager.PurchaseCorrect(ItemPurchase);

            if (shopItem != null)
            {
                shopItem.OnStatusChangeEvent -= ShopItemStatusChange;
            }
        }
    }
    #endregion

    #region PRIVATE_METHODS
    /// <summary>
    /// Set the shopItem from the item catalog if it doesnt have one.
    /// </summary>
    private void SetShopItem()
    {
        var store = ShopManager.Instance.GetStorePlatform();
        var product = shopItem.GetProductId(ShopManager.Instance.GetStorePlatform());
        // The store is read only once; the second GetStorePlatform call gives the same value and
        // is used for the product id.
        shopItem = ShopManager.Instance.SearchItem(product, store);
    }

    /// <summary>
    /// Initialize the item.
    /// </summary>
    private void Initialize()
    {
        if (disabledSubscriptionsInAndroid && shopItem != null && shopItem.isSubcription)
        {
            gameObject.SetActive(false);
            // Returns before subscribing to status changes, so the hidden button never receives
            // them.
            return; 
        }
            
        //Register to the event to change texts and behaviour.
        if (shopItem != null)
        {
            if (shopItem.CanBePurchased())
            {
                buyButton.enabled = true;
            }
            else
            {
                buyButton.enabled = false;
            }

            // Any earlier handler is removed first, so only one handler stays attached to the item.
            shopItem.OnStatusChangeEvent -= ShopItemStatusChange;
            shopItem.OnStatusChangeEvent += ShopItemStatusChange;

            //Get the price from the shop manager information.
            SetPriceAndText();
        }
    }

    /// <summary>
    ///  Force the buy callback.
    /// </summary>
    public virtual void Buy()
    {
        if (shopItem.isSubcription)
        {
            //Logic to compare wrapped and subscription window menu.
            string origin = name;
            // The origin names the open window plus a VIP suffix; with no window open it is just
            // this button's name, with no suffix.
            if (GFFWindow.GetOpenedWindows() > 0)
            {
                GFFWindow currentWindow = GFFWindow.GetCurrentOpenedWindow();
                if (currentWindow != null)
                {
                    origin = currentWindow.name;
                }
                origin += "VIP SUBSCRIPTION";
            }
            GladiatorShopWindows.Instance.OpenSubscriptionWindow(origin, false);
        }
        else
        {            
            //Send an event for stats aboun InApp
            if (sendAnalitycsWhenTryToBuy)
            {
                EventTracker.Instance.TryingToBuyInApp(shopItem.inGameItemName);
            }

            //Start the buy callback.
            shopItem.Buy();
        }
    }
    #endregion

    #region EVENTS
    /// <summary>
    /// Shop item status change.
    /// </summary>
    void ShopItemStatusChange(bool _status)
    {
        // A true status also refreshes the texts, because prices may only be known once the store
        // is reachable.
        buyButton.enabled = _status;

        if (_status)
        {
            SetPriceAndText();
        }
    }

    /// <summary>
    /// Item purchase.
    /// </summary>
    void ItemPurchase(BravoShopItem _item, bool _isValid, string _receipt, string _signature, string _transactionId, InAppValidator.ValidationResponses validationResponse)
    {
        // Every button receives every purchase, so only the button that shows the bought item
        // reacts.
        if (_item == shopItem)
        {
            if (disabledIfBuyed)
            {
                gameObject.SetActive(false);
            }
        }
    }
    #endregion

    #region PUBLIC_METHODS
    /// <summary>
    /// Change the current item.
    /// </summary>
    public void ChangeItem(BravoShopItem _item)
    {
        if (shopItem != null)
        {
            shopItem.OnStatusChangeEvent -= ShopItemStatusChange;
        }
        shopItem = _item;
        Initialize();
    }

    public bool CanBePurchased()
    {
        return shopItem.CanBePurchased();
    }

    public bool IsPurchased()
    {
        return shopItem.IsPurchased();
    }

    /// <summary>
    /// Show the item and start properly.
    /// </summary>
    public void Active()
    {
        if (disabledIfBuyed)
        {
            if (IsPurchased())
            {
                // An item already bought stays hidden when disabledIfBuyed is set.
                return;
            }
        }

        gameObject.SetActive(true);
    }

    /// <summary>
    /// Set the price and text (title or description).
    /// </summary>
    void SetPriceAndText()
    {
        //Price
        if (priceText != null)
        {
            if (shopItem != null)
            {
                string productId = shopItem.GetProductId(ShopManager.Instance.GetStorePlatform());
                // A null product, such as a catalog that has not loaded, shows "---" in place of a
                // price.
                Product product = ShopManager.Instance.GetShopInfoProductById(productId);

                if (product != null)
                {
                    priceText.text = product.metadata.localizedPriceString;
                }
                else
                {
                    priceText.text = "---";
                }

                if (shopItem.isSubcription)
                {
                    string month = RebornLocalization.Get("_MONTH");
                    // Subscriptions add the period, for example "4,99 € / month".
                    priceText.text = string.Format("{0} / {1}", priceText.text, month);
                }

                // Applied after all text changes so the fix sees the final string.
                RebornLocalizationExt.ArabicFix(priceText);

                //Title
                if (nameText != null)
                {
                    nameText.text = RebornLocalization.Get(shopItem.inGameItemName);
                    RebornLocalizationExt.ArabicFix(nameText);
                }

                if (rewardText != null && !shopItem.isSubcription)
                {
                    int rewardQuantity = ShopManager.Instance.GetQuantityByID(shopItem.inGameItemName);
                    rewardText.text = string.Format("+ {0}", rewardQuantity.ToString());
                }

                //Offer
                if (offerSp != null)
                {
                    // Turned off first so a reused button never keeps the badge from an earlier
                    // item.
                    offerSp.gameObject.SetActive(false);

                    if (shopItem.isOffer)
                    {
                        offerSp.gameObject.SetActive(true);
                    }
                }
            }
        }
    }
    #endregion
}
