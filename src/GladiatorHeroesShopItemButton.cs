/*
 * Binds one shop item to a buy button and its price, name, reward and offer displays. OnEnable
 * hooks the button click and the manager's purchase-success event, while Initialize, reached
 * through Init or ChangeItem, sets the button's enabled state, subscribes to the item's status
 * changes and fills the texts. A click either opens the subscription window or asks the item to
 * buy itself. Purchase results come back through ItemPurchase, which raises OnPurchaseSuccesfull
 * only for this button's item.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public partial class GladiatorHeroesShopItemButton : MonoBehaviour
{
    public delegate void PurchaseSuccesfull();

    public event PurchaseSuccesfull OnPurchaseSuccesfull;

    public virtual void Init()
    {
        Initialize();
    }

    protected virtual void OnEnable()
    {
        buyButton.OnClickEvent += Buy;

        if (ShopManager.Instance != null)
        {
            ShopManager.Instance.OnGHPurchaseSuccesfull += ItemPurchase;
        }
    }

    private void OnDisable()
    {
        buyButton.OnClickEvent -= Buy;

        if (ShopManager.Instance != null)
        {
            ShopManager.Instance.OnGHPurchaseSuccesfull -= ItemPurchase;

            if (shopItem != null)
            {
                shopItem.OnStatusChangeEvent -= ShopItemStatusChange;
            }
        }
    }

    private void SetShopItem()
    {
        // Re-resolves shopItem through the manager by its product id for the current store
        // platform, so shopItem must already be set.
        BravoShopItem.ShopItemStore platform = ShopManager.Instance.GetStorePlatform();

        string id = shopItem.GetProductId(ShopManager.Instance.GetStorePlatform());
        shopItem = ShopManager.Instance.SearchItem(id, platform);
    }

    private void Initialize()
    {
        // A subscription item under this flag hides the whole object and returns before any
        // handler is attached or text is set.
        if (disabledSubscriptionsInAndroid)
        {
            if (shopItem != null && shopItem.isSubcription)
            {
                gameObject.SetActive(false);
                return;
            }
        }

        if (shopItem == null)
        {
            return;
        }

        if (shopItem.CanBePurchased())
        {
            buyButton.enabled = true;
        }
        else
        {
            buyButton.enabled = false;
        }

        // Removing before adding keeps repeated Initialize calls from stacking duplicate status
        // handlers.
        shopItem.OnStatusChangeEvent -= ShopItemStatusChange;
        shopItem.OnStatusChangeEvent += ShopItemStatusChange;

        SetPriceAndText();
    }

    public virtual void Buy(GameObject _source)
    {
        string title = name;

        // Subscriptions are not bought here; the window gets a title such as "ShopVIP
        // SUBSCRIPTION" for an open window named "Shop", or just the button's name when no window
        // is open.
        if ( shopItem.isSubcription )
        {
            if ( GFFWindow.GetOpenedWindows() > 0 )
            {
                GFFWindow cWindow = GFFWindow.GetCurrentOpenedWindow();
                if ( cWindow != null)
                {
                    title = cWindow.name;
                }

                title += "VIP SUBSCRIPTION";

            }

            GladiatorShopWindows.Instance.OpenSubscriptionWindow(title, true);
        }
        else
        {
            shopItem.Buy();
        }
            
    }

    private void ShopItemStatusChange(bool _status)
    {
        // A false status only disables the button and leaves the old texts in place.
        buyButton.enabled = _status;

        if (_status)
        {
            SetPriceAndText();
        }
    }

    public virtual void ItemPurchase(BravoShopItem _item, bool _isValid, string _receipt, string _signature, string _transactionId, InAppValidator.ValidationResponses validationResponse)
    {
        // The manager event fires for every purchase, so items are matched by in-game name.
        if (_item.inGameItemName != shopItem.inGameItemName)
        {
            return;
        }

        if (OnPurchaseSuccesfull != null)
        {
            OnPurchaseSuccesfull();
        }
    }

    public void ChangeItem(BravoShopItem _item)
    {
        // Detaches from the old item so its later status changes no longer reach this button.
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

    public virtual bool IsPurchased()
    {
        return shopItem.IsPurchased();
    }

    public void Active()
    {
        // A purchased item under this flag is left in whatever active state it already has.
        if (disabledIfBuyed)
        {
            if (IsPurchased())
            {
                return;
            }
        }

        gameObject.SetActive(true);
    }

    private void SetPriceAndText()
    {
        if (priceText == null)
        {
            return;
        }

        if (shopItem == null)
        {
            return;
        }

        string code = shopItem.GetProductId(ShopManager.Instance.GetStorePlatform());

        Product product = ShopManager.Instance.GetShopInfoProductById(code);

        // "---" is shown while the store has no product for this id.
        if (product == null)
        {

            priceText.text = "---";

        } else
        {

            priceText.text = product.metadata.localizedPriceString;
            priceText.ArabicFix();

        }

        if (shopItem.isSubcription)
        {
            // Appends the localized month word, giving "price / month text", and re-applies
            // ArabicFix to the new string.
            priceText.text = string.Format("{0} / {1}", priceText.text, RebornLocalization.Get("_MONTH"));
            priceText.ArabicFix();
        }

        if (nameText != null)
        {
            nameText.text = RebornLocalization.Get(shopItem.inGameItemName);
            nameText.ArabicFix();
        }

        // Subscriptions never show a reward quantity.
        if ( rewardText != null && !shopItem.isSubcription )
        {
            rewardText.text = ShopManager.Instance.GetQuantityByID(shopItem.inGameItemName).ToString();
        }

        if ( offerSp != null)
        {
            // The offer sprite is first hidden, then shown only for offer items.
            offerSp.gameObject.SetActive(false);

            if ( shopItem.isOffer )
            {
                offerSp.gameObject.SetActive(true);
            }
        }
    }

}
