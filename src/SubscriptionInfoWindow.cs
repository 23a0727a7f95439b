/*
 * Shows the subscription offer inside the shop windows. VIP players see only an OK button; other
 * players see buy and close buttons with the store's localized monthly price. Open must run first,
 * because it records the owning shop window that the close and buy handlers call back into. Buying
 * passes the item to that shop window's confirmation window, and a successful purchase of the same
 * item closes this window. Closing also closes the whole shop unless the window was opened from
 * the store.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public partial class SubscriptionInfoWindow : MonoBehaviour {

    #region mono
    private void OnEnable()
    {
        closeButton.OnClickEvent += CloseButtonClicked;
        okButton.OnClickEvent += CloseButtonClicked;
        buyButton.OnClickEvent += BuyButtonClicked;

        ShopManager.Instance.OnGHPurchaseSuccesfull += ProductPurchased;
    }

    private void OnDisable()
    {
        closeButton.OnClickEvent -= CloseButtonClicked;
        okButton.OnClickEvent -= CloseButtonClicked;
        buyButton.OnClickEvent -= BuyButtonClicked;

        if (ShopManager.Instance != null)
        {
            ShopManager.Instance.OnGHPurchaseSuccesfull -= ProductPurchased;
        }
    }
    #endregion mono

    #region public methods

    public void Open(GladiatorShopWindows _shopWindow, bool openFromShop = false)
    {
        bool showFreeTrialButton;

        m_shopWindow = _shopWindow;
        isOpened = true;
        base.gameObject.SetActive(true);
        openFromStore = openFromShop;
        
        // When the player is VIP, only the OK button is shown and the price label is left as it
        // was.
        showFreeTrialButton = GameFSM.gameData.GetImVIP(false);

        if (showFreeTrialButton) 
        {
            buyButton.gameObject.SetActive(false);
            closeButton.gameObject.SetActive(false);
            okButton.gameObject.SetActive(true);
            return;
        }

        buyButton.gameObject.SetActive(true);
        closeButton.gameObject.SetActive(true);
        okButton.gameObject.SetActive(false);

        if (ShopManager.Instance != null)
        {
            string monthKey;
            string productId = subscriptionShopItem.GetProductId(ShopManager.Instance.GetStorePlatform());
            
            Product product = ShopManager.Instance.GetShopInfoProductById(productId);
            monthKey = RebornLocalization.Get("_MONTH");

            // Without a product or its metadata, the price shows as dashes, for example "-- / "
            // followed by the localized month word.
            if (product != null && product.metadata != null)
            {
                priceLabel.text = $"{product.metadata.localizedPriceString} / {monthKey}";
            }
            else
            {
                priceLabel.text = $"-- / {monthKey}";
            }
        }
    }
    #endregion public methods

    public void Close()
    {
        // The guard makes repeated Close calls harmless, for example a purchase callback that
        // arrives after the window was already closed.
        if (!isOpened)
        {
            return;
        }

        base.gameObject.SetActive(false);
        isOpened = false;

        if (!openFromStore)
        {
            GladiatorShopWindows.Instance.Close(null);
        }
    }
    #region private methods
    private void CloseButtonClicked(GameObject _source)
    {
        Close();
        // Close runs first, and when the window was not opened from the store it also closes the
        // whole shop before the owner is notified.
        m_shopWindow.SubscriptionWindowClosed();
    }

    /// <summary>
    /// Buy button clicked
    /// </summary>
    /// <param name="_source"></param>
    private void BuyButtonClicked(GameObject _source)
    {
        if (subscriptionShopItem == null)
        {
            return;
        }
        m_shopWindow.OpenSubscriptionConfirmationWindow(subscriptionShopItem);

    }

    private void ProductPurchased(BravoShopItem _item, bool _isValid, string _receipt, string _signature, string _transactionId, InAppValidator.ValidationResponses validationResponse)
    {
        if (_item == subscriptionShopItem)
        {
            Close();
        }
    }
    #endregion private methods
}
