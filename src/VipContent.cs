/*
 * Shows the VIP subscription panel: a player who is already VIP sees a shield instead of the buy
 * button, and anyone else sees the button with the store's localized monthly price. While enabled,
 * the panel listens to button clicks, which open the subscription confirmation window. It also
 * listens to ShopManager purchase successes and closes the whole offers window when the purchased
 * item is this panel's subscription item. m_isOpened records that Open ran, so Close deactivates
 * only after an Open.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public partial class GladiatorOffersWindowVip : MonoBehaviour
{
    //---------------------------------------------------------------
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void OnEnable()
    {
        // Handlers attach on enable and detach on disable, so a hidden panel neither reacts to
        // clicks nor closes the offers window on purchases.
        m_subscriptionButton.OnClickEvent += new RebornButton.SourceDelegate(OnClickBuyButton);
        ShopManager.Instance.OnGHPurchaseSuccesfull += new ShopManager.PurchaseCorrect(ProductPurchased);
    }


    //---------------------------------------------------------------
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void OnDisable()
    {
        m_subscriptionButton.OnClickEvent -= new RebornButton.SourceDelegate(OnClickBuyButton);
        ShopManager.Instance.OnGHPurchaseSuccesfull -= new ShopManager.PurchaseCorrect(ProductPurchased);
    }


    //---------------------------------------------------------------
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void Open()
    {
        gameObject.SetActive(true);

        // VIP state is read on every Open, so the panel reflects any change since it was last
        // shown.
        bool isVip = GameFSM.gameData.GetImVIP(false);

        m_isOpened = true;

        if (isVip)
        {
            m_subscriptionButton.gameObject.SetActive(false);
            m_subscriptionShield.SetActive(true);
        }
        else
        {
            m_subscriptionButton.gameObject.SetActive(true);
            m_subscriptionShield.SetActive(false);

            // Without a ShopManager the price label keeps whatever text it already had.
            if (ShopManager.Instance != null)
            {
                // The product id is resolved for the current store platform before its price info
                // is fetched.
                string productId = m_subscriptionItem.GetProductId(ShopManager.Instance.GetStorePlatform());
                Product priceInfo = ShopManager.Instance.GetShopInfoProductById(productId);
                string perMonthText = RebornLocalization.Get("_MONTH");

                // With no product or no metadata the label reads "-- / " plus the localized month
                // word; a localized price of "4,99 €" gives "4,99 € / " followed by that word.
                if (priceInfo != null && priceInfo.metadata != null)
                {
                    m_price.text = string.Format("{0} / {1}", priceInfo.metadata.localizedPriceString, perMonthText);
                }
                else
                {
                    m_price.text = string.Format("-- / {0}", perMonthText);
                }
            }
        }
    }


    //---------------------------------------------------------------
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void Close()
    {
        // Guarded so that Close before any Open, or a second Close, does nothing.
        if (m_isOpened)
        {
            m_isOpened = false;

            gameObject.SetActive(false);
        }
    }

    //---------------------------------------------------------------
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void ProductPurchased(BravoShopItem _item, bool _isValid, string _receipt, string _signature, string _transactionId, InAppValidator.ValidationResponses validationResponse)
    {
        // Purchases of other items are ignored; only this panel's subscription item closes the
        // offers window.
        if (_item == m_subscriptionItem)
        {
            GladiatorOffersShopWindows.Instance.Close(null);
        }
    }
    //---------------------------------------------------------------
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void OnClickBuyButton(GameObject _source)
    {
        GladiatorOffersShopWindows.Instance.OpenSubscriptionConfirmationWindow(m_subscriptionItem);
    }
}
